/*
 * Tags WpResultHtmlItem enum fields with a description, a WpGroup and a WpInGradeType.
 * GetAttribute finds the field by the value's name and returns its attribute, and
 * CPrisaRio.IsInGrade reads InGradeType from it.
 */
using System;
using System.Reflection;

namespace PrisaRio
{
    [AttributeUsage(AttributeTargets.Field)]
    public class ResultHtmlItemAttribute : Attribute
    {
        private string mDescription;
        private WpGroup mGroup;
        private WpInGradeType mInGradeType;

        public ResultHtmlItemAttribute(
            string Description,
            WpGroup Group,
            WpInGradeType InGradeType)
        {
            this.mDescription = Description;
            this.mGroup = Group;
            this.mInGradeType = InGradeType;
        }

        public string Description
        {
            get { return this.mDescription; }
        }

        public WpGroup Group
        {
            get { return this.mGroup; }
        }

        public WpInGradeType InGradeType
        {
            get { return this.mInGradeType; }
        }

        public static ResultHtmlItemAttribute GetAttribute(WpResultHtmlItem Item)
        {
            FieldInfo Field = Item.GetType().GetField(Item.ToString());
            ResultHtmlItemAttribute[] ResultHtmlItemAttributes
                = (ResultHtmlItemAttribute[])Field
                .GetCustomAttributes(typeof(ResultHtmlItemAttribute), false);
            // Indexes the first element without a length check, so a field without the attribute
            // throws IndexOutOfRangeException instead of returning null. A value with no named
            // field fails earlier, because GetField returns null.
            return ResultHtmlItemAttributes[0];
        }
    }
}
