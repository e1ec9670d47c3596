/*
 * Plain record of one field option: key, value and text strings, extra data, an integer Position
 * and an IsActive flag.
 */
namespace MobileAppManager.Models
{
    public class BasicFieldSelect
    {
        public int BasicFieldSelectId { get; set; }
        public string FieldKey { get; set; }
        public string FieldValue { get; set; }
        public string FieldText { get; set; }
        public string FieldMoreData { get; set; }
        public int Position { get; set; }
        public bool IsActive { get; set; }
    }
}
