/*
 * A category record whose Templates collection holds the templates that refer to it through
 * CategoryId.
 */
using System;
using System.Collections.Generic;

public class TemplateCategory
{
    public int CategoryId { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public DateTime CreatedDate { get; set; }
    
    public virtual ICollection<MessageTemplate> Templates { get; set; }
}
