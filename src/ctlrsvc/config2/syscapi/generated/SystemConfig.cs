using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

/// <remarks/>
[GeneratedCode("xsd", "4.6.1055.0")]
[Serializable()]
[XmlType(IncludeInSchema = false)]
public enum ItemsChoiceType {

    /// <remarks/>
    JdfName,

    /// <remarks/>
    KdkName,

    /// <remarks/>
    MriName,

    /// <remarks/>
    OjtName,

    /// <remarks/>
    PresentationName,

    /// <remarks/>
    PsName,

    /// <remarks/>
    XjtName,

    /// <remarks/>
    XpifName,
}

/// <remarks/>
[GeneratedCode("xsd", "4.6.1055.0")]
[Serializable()]
public enum LimitName_Type {

    /// <remarks/>
    maxHeight,

    /// <remarks/>
    maxHeightUncoated,

    /// <remarks/>
    maxHeightCoated,

    /// <remarks/>
    maxHeightSmall,

    /// <remarks/>
    maxHeightLarge,

    /// <remarks/>
    maxSheets,

    /// <remarks/>
    maxSheetsUncoated,

    /// <remarks/>
    maxSheetsCoated,

    /// <remarks/>
    maxSheetsSmall,

    /// <remarks/>
    maxSheetsLarge,

    /// <remarks/>
    maxZFoldedSheets,

    /// <remarks/>
    maxStapledSets,

    /// <remarks/>
    largeSheetXSize,

    /// <remarks/>
    largeSheetZSize,
}

namespace Ixvera.IFace.Systemconfig
{
    // position of a module relative to its reference module
    public enum ModulePosition
    {
        LEFTOF,
        RIGHTOF,
        TOPOF,
        MODULETYPE
    }
}
