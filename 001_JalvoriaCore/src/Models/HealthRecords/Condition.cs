/*
 * Condition describes a health condition by id, names and description text. It links to its
 * category in two ways: by the ConditionCategoryId string, and through CustomFields, which wraps a
 * full ConditionCategory object.
 */
namespace Jalvoria.Core.Models.HealthRecords
{
    public class Condition
    {
        public Condition()
        {
        }

        public string Id { get; set; }
        public string Name { get; set; }
        public string AlternativeName { get; set; }
        public string Description { get; set; }
        public string ConditionCategoryId { get; set; }
        /// <summary>
        /// The constructor does not set CustomFields, so it is null until assigned.
        /// </summary>
        public ConditionCustomField CustomFields { get; set; }
    }

    public class ConditionCustomField
    {
        public ConditionCategory ConditionCategory { get; set; }

        public ConditionCustomField()
        {
            
        }
    }

    public class ConditionCategory
    {
        public ConditionCategory()
        {
        }

        public string Id { get; set; }
        public string Name { get; set; }
    }
}
