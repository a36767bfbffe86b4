/*
 * Declares two inspector property attributes: one holds a boolean switch for tag fields, the other
 * an optional name string.
 */
using UnityEngine;

namespace PriraDor
{
    public class TagSelectorAttribute: PropertyAttribute
    {
        public bool UseDefaultTagFieldDrawer = false;
    }

    public class EnumFlagAttribute: PropertyAttribute
    {
        public string enumName;

        public EnumFlagAttribute()
        {
        }

        public EnumFlagAttribute(string name)
        {
            this.enumName = name;
        }
    }
}
