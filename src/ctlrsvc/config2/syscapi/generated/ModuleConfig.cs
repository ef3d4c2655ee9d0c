/// <remarks/>
[System.Serializable]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
[System.Xml.Serialization.XmlRootAttribute("ModuleConfig", Namespace="", IsNullable=false)]
public class ModuleConfig_Type {

    private ModuleTypeDefinitions_Type moduleTypeDefinitionsField;

    private AttributeDefinitions_Type attributeDefinitionsField;

    private ModuleDefinitions_Type moduleDefinitionsField;

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public ModuleTypeDefinitions_Type ModuleTypeDefinitions {
        get {
            return this.moduleTypeDefinitionsField;
        }
        set {
            this.moduleTypeDefinitionsField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public AttributeDefinitions_Type AttributeDefinitions {
        get {
            return this.attributeDefinitionsField;
        }
        set {
            this.attributeDefinitionsField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public ModuleDefinitions_Type ModuleDefinitions {
        get {
            return this.moduleDefinitionsField;
        }
        set {
            this.moduleDefinitionsField = value;
        }
    }
}

/// <remarks/>
[System.Serializable]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
public class ModuleTypeDefinitions_Type {

    private ModuleType_Type[] moduleTypeField;

    private string leftToRightField;

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("ModuleType", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public ModuleType_Type[] ModuleType {
        get {
            return this.moduleTypeField;
        }
        set {
            this.moduleTypeField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string leftToRight {
        get {
            return this.leftToRightField;
        }
        set {
            this.leftToRightField = value;
        }
    }
}

/// <remarks/>
[System.Serializable]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
public class ModuleType_Type {

    private string nameField;

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string name {
        get {
            return this.nameField;
        }
        set {
            this.nameField = value;
        }
    }
}

/// <remarks/>
[System.Serializable]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
public class AttributeDefinitions_Type {

    private object[] itemsField;

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("NumericAttribute", typeof(NumericAttribute_Type), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [System.Xml.Serialization.XmlElementAttribute("SymbolicAttribute", typeof(SymbolicAttribute_Type), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public object[] Items {
        get {
            return this.itemsField;
        }
        set {
            this.itemsField = value;
        }
    }
}

/// <remarks/>
[System.Serializable]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
public class NumericAttribute_Type {

    private string nameField;

    private string minField;

    private string maxField;

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string name {
        get {
            return this.nameField;
        }
        set {
            this.nameField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string min {
        get {
            return this.minField;
        }
        set {
            this.minField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string max {
        get {
            return this.maxField;
        }
        set {
            this.maxField = value;
        }
    }
}

/// <remarks/>
[System.Serializable]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
public class SymbolicAttribute_Type {

    private string nameField;

    private string valueField;

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string name {
        get {
            return this.nameField;
        }
        set {
            this.nameField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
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
public partial class Module_Type {

    private OutputTray_Type[] outputTraysField;

    private InputTray_Type[] inputTraysField;

    private WasteBin_Type[] wasteBinsField;

    private FinishingAction_Type[] finishingActionsField;

    private Rule_Type[] rulesField;

    private string nameField;

    private string moduletypeField;

    private string mriField;

    private string orderField;

    private string onTopOfField;

    private string partOfField;

    private bool presentField;

    public Module_Type() {
        this.outputTraysField = new OutputTray_Type[0];
        this.inputTraysField = new InputTray_Type[0];
        this.wasteBinsField = new WasteBin_Type[0];
        this.finishingActionsField = new FinishingAction_Type[0];
        this.rulesField = new Rule_Type[0];
        this.onTopOfField = "";
        this.partOfField = "";
        this.presentField = true;
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [System.Xml.Serialization.XmlArrayItemAttribute("OutputTray", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
    public OutputTray_Type[] OutputTrays {
        get {
            return this.outputTraysField;
        }
        set {
            this.outputTraysField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [System.Xml.Serialization.XmlArrayItemAttribute("InputTray", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
    public InputTray_Type[] InputTrays {
        get {
            return this.inputTraysField;
        }
        set {
            this.inputTraysField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [System.Xml.Serialization.XmlArrayItemAttribute("WasteBin", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
    public WasteBin_Type[] WasteBins {
        get {
            return this.wasteBinsField;
        }
        set {
            this.wasteBinsField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [System.Xml.Serialization.XmlArrayItemAttribute("FinishingAction", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
    public FinishingAction_Type[] FinishingActions {
        get {
            return this.finishingActionsField;
        }
        set {
            this.finishingActionsField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [System.Xml.Serialization.XmlArrayItemAttribute("Rule", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
    public Rule_Type[] Rules {
        get {
            return this.rulesField;
        }
        set {
            this.rulesField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string name {
        get {
            return this.nameField;
        }
        set {
            this.nameField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string moduletype {
        get {
            return this.moduletypeField;
        }
        set {
            this.moduletypeField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string mri {
        get {
            return this.mriField;
        }
        set {
            this.mriField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string order {
        get {
            return this.orderField;
        }
        set {
            this.orderField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute("")]
    public string onTopOf {
        get {
            return this.onTopOfField;
        }
        set {
            this.onTopOfField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute("")]
    public string partOf {
        get {
            return this.partOfField;
        }
        set {
            this.partOfField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(true)]
    public bool present {
        get {
            return this.presentField;
        }
        set {
            this.presentField = value;
        }
    }
}

/// <remarks/>
[System.Serializable]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
public partial class OutputTray_Type {

    private string nameField;

    private bool presentField;

    public OutputTray_Type() {
        this.presentField = true;
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string name {
        get {
            return this.nameField;
        }
        set {
            this.nameField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(true)]
    public bool present {
        get {
            return this.presentField;
        }
        set {
            this.presentField = value;
        }
    }
}

/// <remarks/>
[System.Serializable]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
public class InputTray_Type {

    private string nameField;

    private string mriField;

    private bool presentField;

    public InputTray_Type() {
        this.presentField = true;
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string name {
        get {
            return this.nameField;
        }
        set {
            this.nameField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string mri {
        get {
            return this.mriField;
        }
        set {
            this.mriField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(true)]
    public bool present {
        get {
            return this.presentField;
        }
        set {
            this.presentField = value;
        }
    }
}

/// <remarks/>
[System.Serializable]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
public class WasteBin_Type {

    private string nameField;

    private string mriField;

    private bool presentField;

    public WasteBin_Type() {
        this.presentField = true;
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string name {
        get {
            return this.nameField;
        }
        set {
            this.nameField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string mri {
        get {
            return this.mriField;
        }
        set {
            this.mriField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(true)]
    public bool present {
        get {
            return this.presentField;
        }
        set {
            this.presentField = value;
        }
    }
}

/// <remarks/>
[System.Serializable]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
public class FinishingAction_Type {

    private string typeField;

    private string valueField;

    private string inlineField;

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string type {
        get {
            return this.typeField;
        }
        set {
            this.typeField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string value {
        get {
            return this.valueField;
        }
        set {
            this.valueField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string inline {
        get {
            return this.inlineField;
        }
        set {
            this.inlineField = value;
        }
    }
}

/// <remarks/>
[System.Serializable]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
public class Rule_Type {

    private object[] itemsField;

    private string nameField;

    private string labelField;

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("Operator", typeof(Operator_Type), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [System.Xml.Serialization.XmlElementAttribute("NumericPredicate", typeof(NumericPredicate_Type), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [System.Xml.Serialization.XmlElementAttribute("SymbolicPredicate", typeof(SymbolicPredicate_Type), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
    public string name {
        get {
            return this.nameField;
        }
        set {
            this.nameField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string label {
        get {
            return this.labelField;
        }
        set {
            this.labelField = value;
        }
    }
}

/// <remarks/>
[System.Serializable]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
public class Operator_Type {

    private object[] itemsField;

    private string typeField;

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("Operator", typeof(Operator_Type), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [System.Xml.Serialization.XmlElementAttribute("NumericPredicate", typeof(NumericPredicate_Type), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [System.Xml.Serialization.XmlElementAttribute("SymbolicPredicate", typeof(SymbolicPredicate_Type), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
    public string type {
        get {
            return this.typeField;
        }
        set {
            this.typeField = value;
        }
    }
}

/// <remarks/>
[System.Serializable]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
public class SymbolicPredicate_Type {

    private string typeField;

    private string valueField;

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string type {
        get {
            return this.typeField;
        }
        set {
            this.typeField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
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
public class NumericPredicate_Type {

    private string typeField;

    private string minField;

    private string maxField;

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string type {
        get {
            return this.typeField;
        }
        set {
            this.typeField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string min {
        get {
            return this.minField;
        }
        set {
            this.minField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string max {
        get {
            return this.maxField;
        }
        set {
            this.maxField = value;
        }
    }
}

/// <remarks/>
[System.Serializable]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
public class Name_Type {
}
