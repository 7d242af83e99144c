using System;
using System.Collections.Generic;

namespace Welririx.GIS
{
    ///<summary>Provides a List of the Ids of each Primary Field outside of the 
    ///Table Directive</summary>
    [Serializable]
    public enum PrimaryFieldTypeEnum
    {
        /// <summary>
        /// Ids run implicitly from ADDRESSTYPE 0 to SUFFIX3 21, so inserting or reordering members
        /// changes every later id.
        /// </summary>
        ADDRESSTYPE,
        STREETNUMBER,
        HIGHSTREETNUMBER,
        COMPASSDIRECTION,
        STREETNAME,
        PREDIRECTION,
        POSTDIRECTION,
        SUFFIX,
        SUBDESIGNATION,
        CITY,
        STATE,
        ZIP,
        X,
        Y,
        STREETNAME2,
        PREDIRECTION2,
        POSTDIRECTION2,
        SUFFIX2,
        STREETNAME3,
        PREDIRECTION3,
        POSTDIRECTION3,
        SUFFIX3
    }
}
