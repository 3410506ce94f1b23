/*
 * A message template record that points to one category through CategoryId and Category, and to
 * any number of tags through Tags.
 */
using System;
using System.Collections.Generic;

public class MessageTemplate
{
    public int TemplateId { get; set; }
    public string Name { get; set; }
    public string Content { get; set; }
    public int CategoryId { get; set; }
    public bool HasMedia { get; set; }
    public string MediaPath { get; set; }
    public DateTime CreatedDate { get; set; }
    /// <summary>
    /// Nullable, so a template can have no update time while CreatedDate always holds a value.
    /// </summary>
    public DateTime? UpdatedDate { get; set; }
    public bool IsFavorite { get; set; }
    
    public virtual TemplateCategory Category { get; set; }
    public virtual ICollection<TemplateTag> Tags { get; set; }
}
