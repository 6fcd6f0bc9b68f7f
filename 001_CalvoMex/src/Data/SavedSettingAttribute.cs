/*
 * Data-free marker that Settings looks for on types and properties.
 */
using System;

namespace CalvoMex.Data
{
    public class SavedSettingAttribute : Attribute
    {
        public SavedSettingAttribute()
        {
        }
    }
}
