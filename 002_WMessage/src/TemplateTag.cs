/*
 * A named tag whose Templates collection lists the templates carrying it.
 */
using System.Collections.Generic;

public class TemplateTag
{
    public int TagId { get; set; }
    public string Name { get; set; }
    
    public virtual ICollection<MessageTemplate> Templates { get; set; }
}
