using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Dic = System.Collections.Generic.Dictionary<string,string>;
using StrList = System.Collections.Generic.List<string>;

// This file contains the Validation Attribute types part of SysCapi merger.

namespace Ixvera.Ctlrsvc.syscapi {
    //==============================================================
    // Specific enums
    //==============================================================

    public enum AttributeType {
        Symbolic,
        Numeric
    }

    /// <summary>
    /// Rule files spell these in lower case (and/or/not/implies). Any other type is a fatal parse
    /// error.
    /// </summary>
    public enum RuleOperator {
        And,
        Or,
        Not,
        Implies
    }
}
