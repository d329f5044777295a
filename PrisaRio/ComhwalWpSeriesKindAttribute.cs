/*
 * Attaches an update folder string to fields of the ComhwalWpSeriesKind enum. GetAttribute reads
 * it back through reflection, finding the field by the value's name.
 */
using System;
using System.Reflection;

namespace PrisaRio
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ComhwalWpSeriesKindAttribute : Attribute
    {
        /// <summary>
        /// Set once in the constructor and exposed read-only through UpdateFolder.
        /// </summary>
        private readonly string _UpdateFolder;

        public ComhwalWpSeriesKindAttribute(string UpdateFolder)
        {
            _UpdateFolder = UpdateFolder;
        }

        public string UpdateFolder {
            get {
                return _UpdateFolder;
            }
        }

        /// <summary>
        /// Fails on values that are not named fields; null for a field that has no attribute.
        /// </summary>
        public static ComhwalWpSeriesKindAttribute GetAttribute(ComhwalWpSeriesKind Item)
        {
            FieldInfo Field = Item.GetType().GetField(Item.ToString());
            ComhwalWpSeriesKindAttribute[] ComhwalWpSeriesKindAttributes = (ComhwalWpSeriesKindAttribute[])Field.GetCustomAttributes(typeof(ComhwalWpSeriesKindAttribute), false);
            return ComhwalWpSeriesKindAttributes.Length > 0 ? ComhwalWpSeriesKindAttributes[0] : null;
        }
    }
}
