/// <remarks/>
[System.Serializable]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
public class ImageableSize_Type {

    private string modeField;

    private string resolutionField;

    private string minXField;

    private string maxXField;

    private string minZField;

    private string maxZField;

    private string longSheetsField;

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string mode {
        get {
            return this.modeField;
        }
        set {
            this.modeField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string resolution {
        get {
            return this.resolutionField;
        }
        set {
            this.resolutionField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string minX {
        get {
            return this.minXField;
        }
        set {
            this.minXField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string maxX {
        get {
            return this.maxXField;
        }
        set {
            this.maxXField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string minZ {
        get {
            return this.minZField;
        }
        set {
            this.minZField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string maxZ {
        get {
            return this.maxZField;
        }
        set {
            this.maxZField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string longSheets {
        get {
            return this.longSheetsField;
        }
        set {
            this.longSheetsField = value;
        }
    }
}

/// <remarks/>
[System.Serializable]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
public class PrintSize_Type {

    private string modeField;

    private string minXField;

    private string maxXField;

    private string minZField;

    private string maxZField;

    private string longSheetsField;

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string mode {
        get {
            return this.modeField;
        }
        set {
            this.modeField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string minX {
        get {
            return this.minXField;
        }
        set {
            this.minXField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string maxX {
        get {
            return this.maxXField;
        }
        set {
            this.maxXField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string minZ {
        get {
            return this.minZField;
        }
        set {
            this.minZField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string maxZ {
        get {
            return this.maxZField;
        }
        set {
            this.maxZField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string longSheets {
        get {
            return this.longSheetsField;
        }
        set {
            this.longSheetsField = value;
        }
    }
}

/// <remarks/>
[System.Serializable]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
public class TrayStack_Type {

    private Limit_Type[] limitField;

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("Limit", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public Limit_Type[] Limit {
        get {
            return this.limitField;
        }
        set {
            this.limitField = value;
        }
    }
}

/// <remarks/>
[System.Serializable]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
public class Limit_Type {

    private LimitName_Type nameField;

    private string valueField;

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public LimitName_Type name {
        get {
            return this.nameField;
        }
        set {
            this.nameField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
    public string value {
        get {
            return this.valueField;
        }
        set {
            this.valueField = value;
        }
    }
}

/// <remarks/>
[System.Serializable]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
public class Tray_Type {

    private object[] itemsField;

    private string largeSheetTrayField;

    private string fullWhenUnequalZSizeField;

    private string fullWhenLargeAfterSmallField;

    private string fullWhenContainsTabsChangedField;

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("Limit", typeof(Limit_Type), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [System.Xml.Serialization.XmlElementAttribute("Stack", typeof(TrayStack_Type), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public object[] Items {
        get {
            return this.itemsField;
        }
        set {
            this.itemsField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string largeSheetTray {
        get {
            return this.largeSheetTrayField;
        }
        set {
            this.largeSheetTrayField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string fullWhenUnequalZSize {
        get {
            return this.fullWhenUnequalZSizeField;
        }
        set {
            this.fullWhenUnequalZSizeField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string fullWhenLargeAfterSmall {
        get {
            return this.fullWhenLargeAfterSmallField;
        }
        set {
            this.fullWhenLargeAfterSmallField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string fullWhenContainsTabsChanged {
        get {
            return this.fullWhenContainsTabsChangedField;
        }
        set {
            this.fullWhenContainsTabsChangedField = value;
        }
    }
}

/// <remarks/>
[System.Serializable]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
public class Stack_Type {

    private string maxheightField;

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
    public string maxheight {
        get {
            return this.maxheightField;
        }
        set {
            this.maxheightField = value;
        }
    }
}

/// <remarks/>
[System.Serializable]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
public class EngineNumber_Type {

    private string numberField;

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
    public string number {
        get {
            return this.numberField;
        }
        set {
            this.numberField = value;
        }
    }
}

/// <remarks/>
[System.Serializable]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
public class Names_Type {

    private Name_Type[] itemsField;

    private ItemsChoiceType[] itemsElementNameField;

    private EngineNumber_Type engineNumberField;

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("JdfName", typeof(Name_Type), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [System.Xml.Serialization.XmlElementAttribute("KdkName", typeof(Name_Type), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [System.Xml.Serialization.XmlElementAttribute("MriName", typeof(Name_Type), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [System.Xml.Serialization.XmlElementAttribute("OjtName", typeof(Name_Type), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [System.Xml.Serialization.XmlElementAttribute("PresentationName", typeof(Name_Type), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [System.Xml.Serialization.XmlElementAttribute("PsName", typeof(Name_Type), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [System.Xml.Serialization.XmlElementAttribute("XjtName", typeof(Name_Type), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [System.Xml.Serialization.XmlElementAttribute("XpifName", typeof(Name_Type), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
    public Name_Type[] Items {
        get {
            return this.itemsField;
        }
        set {
            this.itemsField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("ItemsElementName")]
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public ItemsChoiceType[] ItemsElementName {
        get {
            return this.itemsElementNameField;
        }
        set {
            this.itemsElementNameField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public EngineNumber_Type EngineNumber {
        get {
            return this.engineNumberField;
        }
        set {
            this.engineNumberField = value;
        }
    }
}

/// <remarks/>
[System.Serializable]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
public class MediaCapability_Type {

    private string surfaceField;

    private string minWeightField;

    private string maxWeightField;

    private string minHeightField;

    private string maxHeightField;

    private string minWidthField;

    private string maxWidthField;

    private string isPrepunchedField;

    private string shapeField;

    private string isTabField;

    private string isExpandedCapabilityField;

    private string feedDirectionField;

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string surface {
        get {
            return this.surfaceField;
        }
        set {
            this.surfaceField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string minWeight {
        get {
            return this.minWeightField;
        }
        set {
            this.minWeightField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string maxWeight {
        get {
            return this.maxWeightField;
        }
        set {
            this.maxWeightField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string minHeight {
        get {
            return this.minHeightField;
        }
        set {
            this.minHeightField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string maxHeight {
        get {
            return this.maxHeightField;
        }
        set {
            this.maxHeightField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string minWidth {
        get {
            return this.minWidthField;
        }
        set {
            this.minWidthField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string maxWidth {
        get {
            return this.maxWidthField;
        }
        set {
            this.maxWidthField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string isPrepunched {
        get {
            return this.isPrepunchedField;
        }
        set {
            this.isPrepunchedField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string shape {
        get {
            return this.shapeField;
        }
        set {
            this.shapeField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string isTab {
        get {
            return this.isTabField;
        }
        set {
            this.isTabField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string isExpandedCapability {
        get {
            return this.isExpandedCapabilityField;
        }
        set {
            this.isExpandedCapabilityField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string feedDirection {
        get {
            return this.feedDirectionField;
        }
        set {
            this.feedDirectionField = value;
        }
    }
}

/// <remarks/>
[System.Serializable]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
public class ModuleDefinitions_Type {

    private Module_Type[] moduleField;

    private string unavailableField;

    private string unsupportedField;

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("Module", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public Module_Type[] Module {
        get {
            return this.moduleField;
        }
        set {
            this.moduleField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string unavailable {
        get {
            return this.unavailableField;
        }
        set {
            this.unavailableField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string unsupported {
        get {
            return this.unsupportedField;
        }
        set {
            this.unsupportedField = value;
        }
    }
}
