// Stand-in for PapyrusDataTransfer.exe, the command-line tool that PDTWrapper runs for every savegame
// operation. The real tool reads Skyrim's binary savegames, which is out of reach here; this one keeps a
// savegame in its own plain XML form (see README) and does each command for real on that file.
namespace PapyrusDataTransfer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Xml.Linq;

    static class Program
    {
        static readonly string[] filteredCommands = { "-remove", "-zerovariables", "-setvariable", "-terminate", "-removereferences", "-createinstance", "-transfer" };

        static int Main(string[] args)
        {
            try
            {
                var filterAt = Array.IndexOf(args, "-filter");
                var filter = filterAt >= 0 && filterAt + 1 < args.Length ? Filter.Parse(args[filterAt + 1]) : null;
                var plain = filterAt >= 0 ? args.Take(filterAt).ToArray() : args;
                if (plain.Length < 2) { throw new ArgumentException("usage: PapyrusDataTransfer -command savegame [second] [-filter expression]"); }
                var command = plain[0];
                var second = plain.Length > 2 ? plain[2] : "";
                if (filteredCommands.Contains(command) && (filter == null || filter.Count == 0)) { throw new ArgumentException(command + " needs a -filter"); }

                var save = XDocument.Load(plain[1]);
                var root = save.Root;
                switch (command)
                {
                    case "-exportxml": Export(root, plain[1], second); return 0;
                    case "-compare": Compare(root, XDocument.Load(Required(second)).Root); return 0;
                    case "-remove":
                        foreach (var instance in Instances(root).Where(x => Filter.Chooses(filter, x)).ToList())
                        {
                            Console.WriteLine("Removed instance " + Describe(instance));
                            instance.Remove();
                        }
                        break;
                    case "-removereferences":
                        foreach (var reference in Section(root, "script_references").Elements().Where(x => Filter.Chooses(filter, x)).ToList())
                        {
                            Console.WriteLine("Removed reference " + Describe(reference));
                            reference.Remove();
                        }
                        break;
                    case "-zero":
                        foreach (var name in new[] { "script_instances", "script_references", "script_arrays", "active_threads" })
                        {
                            Console.WriteLine("Cleared " + Section(root, name).Elements().Count() + " entries of " + name);
                            Section(root, name).RemoveNodes();
                        }
                        break;
                    case "-zerovariables":
                    case "-setvariable":
                        var value = command == "-zerovariables" ? "0" : Required(second);
                        foreach (var instance in Instances(root).Where(x => Filter.Chooses(filter, x)))
                            foreach (var variable in Filter.ChosenVariables(filter, instance))
                            {
                                ValueAttribute(variable).Value = value;
                                Console.WriteLine("Set " + VariableName(variable) + " of instance " + Describe(instance) + " to " + value);
                            }
                        break;
                    case "-terminate":
                        var ids = new HashSet<string>(Instances(root).Where(x => Filter.Chooses(filter, x)).Select(x => (string)x.Attribute("ScriptID")));
                        foreach (var thread in Section(root, "active_threads").Elements().Where(t => ids.Contains(FirstSelf(t))).ToList())
                        {
                            Console.WriteLine("Terminated thread " + (string)thread.Attribute("ThreadID") + " on instance " + FirstSelf(thread));
                            thread.Remove();
                        }
                        break;
                    case "-createinstance":
                        var className = filter.SelectMany(x => x).FirstOrDefault(t => t.field == "script_name");
                        if (className == null) { throw new ArgumentException("-createinstance needs a [script_name] in the filter"); }
                        var scriptID = Instances(root).Concat(Section(root, "script_references").Elements()).Select(x => (long)x.Attribute("ScriptID")).DefaultIfEmpty(0).Max() + 1;
                        var created = new XElement("instance", new XAttribute("ScriptID", scriptID), new XAttribute("Class", className.value), new XAttribute("RefID", Required(second)));
                        Section(root, "script_instances").Add(created);
                        Console.WriteLine("Created instance " + Describe(created));
                        break;
                    case "-transfer":
                        var source = Instances(XDocument.Load(Required(second)).Root).ToList();
                        foreach (var instance in Instances(root).Where(x => Filter.Chooses(filter, x)))
                        {
                            var from = source.FirstOrDefault(x => (string)x.Attribute("Class") == (string)instance.Attribute("Class") && (string)x.Attribute("RefID") == (string)instance.Attribute("RefID"));
                            if (from == null) { continue; }
                            foreach (var variable in Filter.ChosenVariables(filter, instance))
                            {
                                var fromVariable = from.Elements("variable").FirstOrDefault(v => VariableName(v) == VariableName(variable));
                                if (fromVariable == null) { continue; }
                                ValueAttribute(variable).Value = ValueAttribute(fromVariable).Value;
                                Console.WriteLine("Transferred " + VariableName(variable) + " = " + ValueAttribute(fromVariable).Value + " to instance " + Describe(instance));
                            }
                        }
                        break;
                    default: throw new ArgumentException("unknown command " + command);
                }
                save.Save(plain[1]);
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("PapyrusDataTransfer: " + ex.Message);
                return 1;
            }
        }

        static string Required(string value)
        {
            if (value.Trim().Length == 0) { throw new ArgumentException("a value or a second savegame is missing"); }
            return value.Trim();
        }

        static XElement Section(XElement root, string name)
        {
            var section = root.Element(name);
            if (section == null) { root.Add(section = new XElement(name)); }
            return section;
        }

        static IEnumerable<XElement> Instances(XElement root) { return Section(root, "script_instances").Elements("instance"); }

        static string Describe(XElement x) { return (string)x.Attribute("ScriptID") + " (" + (string)x.Attribute("Class") + ", RefID " + (string)x.Attribute("RefID") + ")"; }

        internal static string VariableName(XElement variable) { return variable.FirstAttribute.Name.LocalName; }

        static XAttribute ValueAttribute(XElement variable) { return variable.Attribute("Value") ?? variable.Attribute("Pointer") ?? variable.LastAttribute; }

        static string FirstSelf(XElement thread)
        {
            var frame = thread.Element("frame");
            return frame == null ? null : (string)frame.Attribute("Self");
        }

        static void Export(XElement root, string savePath, string xmlPath)
        {
            var instances = Instances(root).ToList();
            var references = Section(root, "script_references").Elements().ToList();
            var threads = Section(root, "active_threads").Elements().ToList();
            var defined = new HashSet<string>(Section(root, "script_definitions").Elements().Select(x => (string)x.Attribute("Class")));
            var instanceIDs = new HashSet<string>(instances.Select(x => (string)x.Attribute("ScriptID")));
            var referenceIDs = new HashSet<string>(references.Select(x => (string)x.Attribute("ScriptID")));
            root.SetAttributeValue("ResourceSize", new System.IO.FileInfo(savePath).Length);
            root.SetAttributeValue("InstancesCount", instances.Count);
            root.SetAttributeValue("ReferencesCount", references.Count);
            root.SetAttributeValue("ArraysCount", Section(root, "script_arrays").Elements().Count());
            root.SetAttributeValue("ThreadsCount", threads.Count);
            root.SetAttributeValue("ThreadsCountInstances", threads.Count(t => instanceIDs.Contains(FirstSelf(t) ?? "")));
            root.SetAttributeValue("ThreadsCountReferences", threads.Count(t => referenceIDs.Contains(FirstSelf(t) ?? "")));
            root.SetAttributeValue("UnassignedCount", instances.Count(x => ((string)x.Attribute("RefID") ?? "").Trim() == "0"));
            root.SetAttributeValue("UndefinedCount", instances.Count(x => !defined.Contains((string)x.Attribute("Class"))));
            Section(root, "script_definitions").SetAttributeValue("ClassesCount", defined.Count);
            root.Document.Save(Required(xmlPath));
            Console.WriteLine("Exported " + instances.Count + " instances and " + threads.Count + " threads to " + xmlPath);
        }

        static void Compare(XElement root, XElement other)
        {
            Func<XElement, HashSet<string>> classes = x => new HashSet<string>(Section(x, "script_definitions").Elements().Select(d => (string)d.Attribute("Class")));
            var mine = classes(root);
            var theirs = classes(other);
            foreach (var name in mine.Where(x => !theirs.Contains(x))) { Console.WriteLine("Only in this savegame: " + name); }
            foreach (var name in theirs.Where(x => !mine.Contains(x))) { Console.WriteLine("Only in the other savegame: " + name); }
        }
    }

    // A filter as PDTWrapper writes it: lines are alternatives, a line is terms joined by [and]
    class Filter
    {
        internal class Term
        {
            public string value;
            public string field;
        }

        static readonly Regex termPattern = new Regex(@"^(.*?)\(\s*(?:\[(\w+)\]\s*)+\)$");

        internal static List<List<Term>> Parse(string expression)
        {
            var lines = new List<List<Term>>();
            foreach (var rawLine in expression.Split('\n').Select(x => x.Trim()).Where(x => x.Length > 0))
            {
                var line = rawLine;
                if (line.StartsWith("(") && line.EndsWith(")") && !termPattern.IsMatch(line)) { line = line.Substring(1, line.Length - 2); }
                var terms = new List<Term>();
                foreach (var part in line.Split(new[] { "[and]" }, StringSplitOptions.None).Select(x => x.Trim().Trim(',').Trim()).Where(x => x.Length > 0))
                {
                    var match = termPattern.Match(part);
                    if (!match.Success) { throw new ArgumentException("cannot read the filter term " + part); }
                    var captures = match.Groups[2].Captures;
                    var value = match.Groups[1].Value.Trim();
                    terms.Add(new Term { value = value.StartsWith("::") ? value.Substring(2) : value, field = captures[captures.Count - 1].Value });
                }
                lines.Add(terms);
            }
            return lines;
        }

        static bool LineChooses(List<Term> line, XElement instance)
        {
            return line.All(t =>
                t.field == "script_name" ? string.Equals(t.value, (string)instance.Attribute("Class"), StringComparison.OrdinalIgnoreCase) :
                t.field == "ref_id" ? string.Equals(t.value, ((string)instance.Attribute("RefID") ?? "").Trim(), StringComparison.OrdinalIgnoreCase) :
                true);
        }

        internal static bool Chooses(List<List<Term>> filter, XElement instance)
        {
            return filter.Any(line => LineChooses(line, instance));
        }

        // The variables that the lines choosing this instance name; a line that names none chooses them all
        internal static IEnumerable<XElement> ChosenVariables(List<List<Term>> filter, XElement instance)
        {
            var lines = filter.Where(line => LineChooses(line, instance)).ToList();
            return instance.Elements("variable").Where(v => lines.Any(line =>
                !line.Any(t => t.field == "variable_name") ||
                line.Any(t => t.field == "variable_name" && string.Equals(t.value, Program.VariableName(v), StringComparison.OrdinalIgnoreCase)))).ToList();
        }
    }
}
