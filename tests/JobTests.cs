/*
 * Runs the syscapi capabilities compiler end to end. Each test parses a capabilities XML file into
 * a ConfigMain and usually calls BuildConstraints, then checks either the parsed model or the
 * lines the builder writes to standard output. Most tests use the shared sample file, while others
 * write small files through Support.Write so that one behaviour stands alone. Build changes the
 * config it is given (module positions, reference modules, presence), so the same query can give a
 * different answer before and after Build. Outputs are compared as ordered lines, so any Skip or
 * Take depends on the order in which the builder writes lines.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ixvera.Ctlrsvc.syscapi;
using Ixvera.IFace.Systemconfig;
using Xunit;
using static Support;

public class JobTests
{
    /// <summary>
    /// Expected message for the sample's absent output tray: the "*" in the file's unavailable
    /// pattern is replaced by the attribute name in upper case.
    /// </summary>
    const string Absent = "ConfigurationIsInvalid \"OUTPUT_LOCATION is not available\"";

    [Fact]
    public void StartCompilesTheFileItIsGiven()
    {
        // Capture takes an Action, so the exit code is carried out through this local.
        int status = 0;
        var run = Capture(() => status = Program.Main(new[] { Sample }));
        Assert.Equal(0, status);
        Assert.Contains("attribute media_weight: 40..350", run.Item1);
        // The sample compiles to 19 stdout lines, the same count Build gives after Clear and a
        // second parse.
        Assert.Equal(19, run.Item1.Count);

        // With no argument, Main returns 1, writes nothing to stdout and writes exactly the usage
        // line to stderr.
        run = Capture(() => status = Program.Main(new string[0]));
        Assert.Equal(1, status);
        Assert.Empty(run.Item1);
        Assert.Equal(new[] { "usage: syscapi FILE" }, run.Item2);
    }

    [Fact]
    public void ParsingReadsAttributesModulesRulesAndTrays()
    {
        ConfigMain config = Parse(Sample);
        // Attributes keep the order in which the file declares them.
        Assert.Equal(new[] { "media_weight", "input_location", "output_location", "punch", "staple", "drv_media_coated" }, config.mAttributes.Select(a => a.mName));
        Attribute weight = config.mAttributes[0];
        Assert.Equal(AttributeType.Numeric, weight.mAttrType);
        // the rules' numeric predicates split the attribute at their bounds
        Assert.Equal(new[] { (40, 59), (60, 220), (221, 350) }, weight.mRanges.Select(r => (r.Item1, r.Item2)));
        // punch is the fourth attribute, and its values keep the order of the space-separated
        // list.
        Assert.Equal(new[] { "none", "two", "four" }, config.mAttributes[3].mValues);
        Assert.Equal(new[] { "FEEDER", "ENGINE", "STACKER", "MAILBOX", "FINISHER", "BOOKLET" }, config.mModuleTypes);
        Assert.Equal("* is not available", config.mUnavailable);
        Assert.Equal("* is not supported", config.mUnsupported);

        // Before Build, the mailbox's position and relative modules come straight from the file.
        Module_Type mailbox = config.GetModuleByName("mailbox");
        Assert.Equal(ModulePosition.TOPOF, mailbox.position);
        Assert.Equal(new[] { "stacker" }, mailbox.relativeModules);
        Assert.Equal("mailbox", config.GetOutputTray("mailbox_tray").moduleName);
        Module_Type feeder = config.GetModuleByName("feeder");
        // A module with no onTopOf gets an empty string here, not null.
        Assert.Equal("", feeder.onTopOf);
        Assert.Empty(feeder.OutputTrays);
        Assert.True(feeder.present);
        // The feeder stays present even though one of its input trays is not present.
        Assert.False(feeder.InputTrays[1].present);
        // spaces around a symbolic attribute's values add no empty value
        config = Parse(Write("<SymbolicAttribute name=\"punch\" value=\" none two \"/>", "<Module name=\"engine\" moduletype=\"ENGINE\" order=\"1\"/>"));
        Assert.Equal(new[] { "none", "two" }, config.mAttributes[0].mValues);
    }

    [Fact]
    public void PlacementSetsSidesAndReferenceModules()
    {
        ConfigMain config = Parse(Sample);
        // The lines Build writes are ignored here; only its side effects on the modules are
        // checked.
        Build(config);
        Module_Type engine = config.GetEngine(), stacker = config.GetModuleByName("stacker");
        // With leftToRight true, the feeder sits left of the engine and the stacker right of it,
        // and both use the engine as reference.
        Assert.Equal(ModulePosition.MODULETYPE, engine.position);
        Assert.Equal(ModulePosition.LEFTOF, config.GetModuleByName("feeder").position);
        Assert.Same(engine, config.GetModuleByName("feeder").referenceModule);
        Assert.Equal(ModulePosition.RIGHTOF, stacker.position);
        Assert.Same(engine, stacker.referenceModule);
        Assert.Same(stacker, config.GetModuleByName("finisher").referenceModule);
        Assert.Same(stacker, config.GetModuleByName("mailbox").referenceModule);
        Assert.True(config.GetModuleByName("mailbox").present);
        // Every module still counts as available before Build (see ModuleQueries), so booklet's
        // presence only changes during Build.
        Assert.False(config.GetModuleByName("booklet").present);

        // a module listed before the module it sits on is bound to it all the same
        config = Parse(Write(TrayAttributes, """
            <Module name="engine" moduletype="ENGINE" order="1"/>
            <Module name="topper" moduletype="TOPPER" order="3" onTopOf="crease"/>
            <Module name="crease" moduletype="CREASE" order="2" partOf="engine"/>
            """));
        // topper is declared before crease, yet Build still makes crease topper's reference
        // module.
        Build(config);
        Assert.Same(config.GetModuleByName("crease"), config.GetModuleByName("topper").referenceModule);
        Assert.Contains(config.GetModuleByName("topper"), config.GetAvailableModules());

        // Only the leftToRight flag changes, so the feeder and stacker sides must swap.
        string rightToLeft = Path.GetTempFileName();
        File.WriteAllText(rightToLeft, File.ReadAllText(Sample).Replace("leftToRight=\"true\"", "leftToRight=\"false\""));
        config = Parse(rightToLeft);
        Build(config);
        Assert.Equal(ModulePosition.RIGHTOF, config.GetModuleByName("feeder").position);
        Assert.Equal(ModulePosition.LEFTOF, config.GetModuleByName("stacker").position);
    }

    [Fact]
    public void AbsentTraysAreUnavailable()
    {
        // Each absent tray in the sample yields both an availability line and a
        // ConfigurationIsInvalid contradiction.
        List<string> lines = Build(Parse(Sample));
        Assert.Contains("availability output_location: booklet_tray unavailable", lines);
        Assert.Contains("contradiction " + Absent + ": output_location=[booklet_tray]", lines);
        Assert.Contains("availability input_location: tray4 unavailable", lines);
        Assert.Contains("contradiction ConfigurationIsInvalid \"INPUT_LOCATION is not available\": input_location=[tray4]", lines);

        // The engine's only output tray is marked not present.
        lines = Build(Parse(Write(RuleAttributes + TrayAttributes, """
            <Module name="engine" moduletype="ENGINE" order="1">
              <OutputTrays><OutputTray name="top" present="false"/></OutputTrays>
            </Module>
            """)));
        // A numeric contradiction lists the full range followed by both out-of-range spans:
        // int.MinValue..39 (min - 1) and 351..int.MaxValue (max + 1). Attribute lines come first,
        // so six lines are skipped for the six attributes.
        Assert.Equal(new[]
        {
            "contradiction ConfigurationIsInvalid \"WEIGHT is not available\": weight=[40..350 -2147483648..39 351..2147483647]",
            "contradiction ConfigurationIsInvalid \"COLOR is not available\": color=[red green blue]",
            "availability color: red green blue unavailable",
        }, lines.Skip(6).Take(3));
        // 6 + 6 * 2 - 1 = 17 lines in total.
        Assert.Equal(6 + 6 * 2 - 1, lines.Count);
    }

    [Fact]
    public void FinishingActionsPerOutputTray()
    {
        List<string> lines = Build(Parse(Sample));
        // punch=two is refused on top_tray only, while four holes and corner staples are refused
        // on three trays.
        Assert.Contains("contradiction ConfigurationNotSupportedOnTarget \"PUNCH is not supported\": punch=[two] output_location=[top_tray]", lines);
        Assert.Contains("contradiction ConfigurationNotSupportedOnTarget \"PUNCH is not supported\": punch=[four] output_location=[top_tray stacker_tray mailbox_tray]", lines);
        Assert.Contains("contradiction ConfigurationNotSupportedOnTarget \"STAPLE is not supported\": staple=[corner] output_location=[top_tray stacker_tray mailbox_tray]", lines);
        // the puncher's action is its own: the inserter's tray after it lacks it
        Assert.Contains("contradiction ConfigurationNotSupportedOnTarget \"PUNCH is not supported\": punch=[two] output_location=[top stack]", Build(Parse(Write(TrayAttributes, Line))));

        // The engine owns all three trays and offers only punch none, so punch two becomes
        // unavailable as a whole rather than unsupported per tray.
        lines = Build(Parse(Write(TrayAttributes, """
            <Module name="engine" moduletype="ENGINE" order="1">
              <OutputTrays><OutputTray name="top"/><OutputTray name="side"/><OutputTray name="stack"/></OutputTrays>
              <FinishingActions><FinishingAction type="punch" value="none"/></FinishingActions>
            </Module>
            """)));
        // Everything after the first five lines is just these two.
        Assert.Equal(new[]
        {
            "contradiction ConfigurationIsInvalid \"PUNCH is not available\": punch=[two]",
            "availability punch: two unavailable",
        }, lines.Skip(5));
    }

    [Fact]
    public void FinishingActionsPerInputTray()
    {
        // In the sample, paper fed from inserter_tray cannot go to top_tray.
        Assert.Contains("contradiction ConfigurationNotSupportedOnTarget \"OUTPUT_LOCATION is not supported\": output_location=[top_tray] input_location=[inserter_tray]", Build(Parse(Sample)));

        // in2 belongs to the inserter, after the engine and puncher, so output to top and side and
        // punch two are all refused for it.
        List<string> lines = Build(Parse(Write(TrayAttributes, Line)));
        Assert.Equal(new[]
        {
            "contradiction ConfigurationNotSupportedOnTarget \"OUTPUT_LOCATION is not supported\": output_location=[top side] input_location=[in2]",
            "contradiction ConfigurationNotSupportedOnTarget \"PUNCH is not supported\": punch=[two] input_location=[in2]",
        }, lines.Skip(8).Take(2));
    }

    // an engine, a module that punches its own tray only, and an inserter after it
    const string Line = """
        <Module name="engine" moduletype="ENGINE" order="1">
          <OutputTrays><OutputTray name="top"/></OutputTrays>
          <InputTrays><InputTray name="in1"/></InputTrays>
          <FinishingActions><FinishingAction type="punch" value="none" inline="true"/></FinishingActions>
        </Module>
        <Module name="puncher" moduletype="PUNCHER" order="2">
          <OutputTrays><OutputTray name="side"/></OutputTrays>
          <FinishingActions><FinishingAction type="punch" value="two"/></FinishingActions>
        </Module>
        <Module name="inserter" moduletype="INSERTER" order="3">
          <OutputTrays><OutputTray name="stack"/></OutputTrays>
          <InputTrays><InputTray name="in2"/></InputTrays>
          <Rules><Rule name="r" label="punch only on side"><Operator type="implies">
            <SymbolicPredicate type="punch" value="two"/><SymbolicPredicate type="output_location" value="side"/>
          </Operator></Rule></Rules>
        </Module>
        """;

    [Fact]
    public void RulesBecomeSatContradictions()
    {
        // Each rule's label becomes the message. For example, "Heavy media must be coated" forbids
        // coated=no together with weight 221..350 (plus the out-of-range spans).
        Assert.Equal(new[]
        {
            "contradiction Sat \"Heavy media must be coated\": drv_media_coated=[no] media_weight=[221..350 -2147483648..39 351..2147483647]",
            "contradiction Sat \"Punched media must be uncoated or at least 60 gsm\": punch=[two four] drv_media_coated=[yes] media_weight=[40..59 -2147483648..39 351..2147483647]",
            "contradiction Sat \"Corner staple and four holes exclude each other\": staple=[corner] punch=[four]",
        }, Build(Parse(Sample)).Where(l => l.StartsWith("contradiction Sat")));
    }

    [Fact]
    public void BuildConstraintsBuildsOnlyThePartsAskedFor()
    {
        // The six attribute lines come first in every mode. buildViolations adds the Sat lines,
        // and buildUnsupported adds every other line.
        List<string> all = Build(Parse(Sample));
        IEnumerable<string> attributes = all.Take(6), rules = all.Where(l => l.StartsWith("contradiction Sat"));
        Assert.Equal(attributes.Concat(rules), Build(Parse(Sample), false, true));
        Assert.Equal(all.Where(l => !rules.Contains(l)), Build(Parse(Sample), true, false));
        Assert.Equal(attributes, Build(Parse(Sample), false, false));
    }

    [Fact]
    public void ModuleQueries()
    {
        ConfigMain config = Parse(Sample);
        Assert.True(config.HasModule("stacker"));
        Assert.False(config.HasModule("folder"));
        // mri values identify modules just as names do; GetModuleByMri does the reverse lookup.
        Assert.Equal("M3", config.GetModuleByName("stacker").mri);
        Assert.Equal("finisher", config.GetModuleByMri("M5").name);
        Assert.Equal("mailbox", config.GetModuleByType("MAILBOX").name);
        Assert.Equal("engine", config.GetEngine().name);
        Assert.Equal(6, config.GetAllModules().Count);
        // All six modules are available before Build; after Build the booklet drops out, leaving
        // five.
        Assert.Equal(6, config.GetAvailableModules().Count);
        Build(config);
        Assert.DoesNotContain(config.GetAvailableModules(), m => m.name == "booklet");
        Assert.Equal(5, config.GetAvailableModules().Count);
    }

    [Fact]
    public void TrayQueries()
    {
        ConfigMain config = Parse(Sample);
        // All five output trays count as available before Build, including the booklet tray that
        // Build later reports unavailable.
        Assert.Equal(new[] { "top_tray", "stacker_tray", "mailbox_tray", "finisher_tray", "booklet_tray" }, config.GetAllOutputTrays().Select(t => t.name));
        Assert.Equal(5, config.GetAvailableOutputTrays().Count);
        Assert.Equal("engine", config.GetOutputTray("top_tray").moduleName);
        Assert.True(config.HasOutputTray("booklet_tray"));
        Assert.False(config.HasOutputTray("tray1"));
        Assert.Equal(new[] { "tray3", "tray4", "tray1", "tray2", "inserter_tray" }, config.GetAllInputTrays().Select(t => t.name));
        // Input tray availability follows the file's present flags already before Build, so tray4
        // is left out.
        Assert.DoesNotContain(config.GetAvailableInputTrays(), t => t.name == "tray4");
        Assert.Equal(4, config.GetAvailableInputTrays().Count);
        Assert.Equal("inserter_tray", config.GetInputTrayByMri("T5").name);
    }

    [Fact]
    public void WasteBinQueries()
    {
        ConfigMain config = Parse(Sample);
        Assert.Equal(new[] { "toner_waste", "punch_waste" }, config.GetAllWasteBins().Select(w => w.name));
        // punch_waste is listed but not available.
        Assert.Equal(new[] { "toner_waste" }, config.GetAvailableWasteBins().Select(w => w.name));
        Assert.Equal("punch_waste", config.GetWasteBinByMri("W2").name);
        Assert.Equal("W1", config.GetWasteBinByName("toner_waste").mri);
    }

    [Fact]
    public void ClearLetsTheSameConfigParseAgain()
    {
        ConfigMain config = Parse(Sample);
        // Parsing a second file into the same config fails on the first duplicate attribute with
        // an ApplicationException.
        Assert.Equal("attribute already defined: media_weight", Fatal(() => config.ParseFile(Sample)));
        config = Parse(Sample);
        // Clear resets attributes and the message patterns, after which the same file parses and
        // builds as it did the first time.
        config.Clear();
        Assert.Empty(config.mAttributes);
        Assert.Equal("", config.mUnavailable);
        config.ParseFile(Sample);
        Assert.Equal(6, config.mAttributes.Count);
        Assert.Equal(6, config.mModuleTypes.Count);
        Assert.Equal(19, Build(config).Count);
    }
}
