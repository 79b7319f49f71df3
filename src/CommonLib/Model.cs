namespace Obremex.CommonLib.Model
{
    /// <summary>
    /// A name and a value, as a list item of a combo box.
    /// </summary>
    public class Dictionary
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
