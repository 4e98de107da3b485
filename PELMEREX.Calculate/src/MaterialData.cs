/*
 * Declares an empty class with only a parameterless constructor and no state.
 */
using System;
using System.Collections.Generic;
using PELMEREX.Project;
using Pair = System.Collections.Generic.KeyValuePair<System.Type, System.Collections.Generic.Dictionary<System.String, System.Object>>;

namespace PELMEREX.Calculate
{
    public class MaterialData
    {
        public MaterialData() { }
    }

}
