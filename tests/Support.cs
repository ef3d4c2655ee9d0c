/*
 * Helpers shared by the tests for locating the sample capabilities file, writing small capability
 * files, parsing, building and capturing console output. Capture swaps Console.Out and
 * Console.Error for string writers and restores them afterwards. Together with the builder's
 * static state, this is why parallel test runs are disabled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ixvera.Ctlrsvc.syscapi;
using Xunit;

// Console.Out is captured and Builder keeps static state: no test runs beside another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Support
{
    /// <summary>
    /// Resolved against the test output directory by climbing four levels up to the source tree.
    /// </summary>
    public static readonly string Sample = Path.Combine(AppContext.BaseDirectory, "../../../../src/ctlrsvc/config2/syscapi/SystemCapabilities.xml");

    /// <summary>
    /// Attribute names used by the inline module configs in the tests.
    /// </summary>
    public const string TrayAttributes = """
        <SymbolicAttribute name="input_location" value="in1 in2"/>
        <SymbolicAttribute name="output_location" value="top side stack"/>
        <SymbolicAttribute name="punch" value="none two"/>
        """;

    public const string RuleAttributes = """
        <NumericAttribute name="weight" min="40" max="350"/>
        <SymbolicAttribute name="color" value="red green blue"/>
        <SymbolicAttribute name="side" value="one two"/>
        """;

    // writes a capabilities file with these attributes and modules
    public static string Write(string attributes, string modules)
    {
        // Every call writes a new temporary file.
        string path = Path.GetTempFileName();
        // Every written file declares only the ENGINE module type, left-to-right order and the
        // same unavailable and unsupported patterns, so messages read like "PUNCH is not
        // supported".
        File.WriteAllText(path, "<ModuleConfig><ModuleTypeDefinitions leftToRight=\"true\"><ModuleType name=\"ENGINE\"/></ModuleTypeDefinitions>"
            + "<AttributeDefinitions>" + attributes + "</AttributeDefinitions>"
            + "<ModuleDefinitions unavailable=\"* is not available\" unsupported=\"* is not supported\">" + modules + "</ModuleDefinitions></ModuleConfig>");
        return path;
    }

    public static ConfigMain Parse(string path)
    {
        var config = new ConfigMain();
        config.ParseFile(path);
        return config;
    }

    // the lines that the builder commits
    public static List<string> Build(ConfigMain config, bool buildUnsupported = true, bool buildViolations = true)
    {
        // Both flags default to true, and only stdout lines are returned.
        return Capture(() => config.BuildConstraints(buildUnsupported, buildViolations)).Item1;
    }

    public static Tuple<List<string>, List<string>> Capture(Action action)
    {
        TextWriter stdout = Console.Out, stderr = Console.Error;
        var output = new StringWriter();
        var error = new StringWriter();
        Console.SetOut(output);
        Console.SetError(error);
        try
        {
            action();
        }
        finally
        {
            // Restoring in finally keeps later tests writing to the real console even when the
            // action throws.
            Console.SetOut(stdout);
            Console.SetError(stderr);
        }
        return Tuple.Create(Lines(output), Lines(error));
    }

    private static List<string> Lines(StringWriter writer)
    {
        // Splitting on '\n' and trimming '\r' gives the same lines for either line-ending style,
        // and blank lines are dropped.
        return writer.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.TrimEnd('\r')).ToList();
    }

    public static string Fatal(Action action)
    {
        // Capture rethrows after restoring the console. Assert.Throws needs exactly
        // ApplicationException, not a subtype.
        return Assert.Throws<ApplicationException>(() => Capture(action)).Message;
    }
}
