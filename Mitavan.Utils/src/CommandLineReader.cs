/*
 * Parses a command-line array into three groups: prefixed flags, name=value pairs, and plain
 * arguments without a leading / or -. The constructor runs setArgs once. It first rejoins tokens
 * that a bracketed text was split into, then classifies each rejoined argument. The query and set
 * methods strip leading / and - from the name, so "/out", "-out" and "out" all refer to the same
 * case-insensitive entry.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;

namespace Mitavan.Utils
{
    public class CommandLineReader
    {
        public IEnumerable<string> ArgsWithoutPrefix { get { return argsWithoutPrefix; } }

        public List<string> Args { get { return args; } }
        List<string> args = new List<string>();
        /// <summary>
        /// Flags given with a prefix and no '=', stored without the prefix.
        /// </summary>
        CaseIgnoringStringSet argSet = new CaseIgnoringStringSet();
        /// <summary>
        /// Values from name=value arguments and from SetArgValue, keyed by the prefix-stripped
        /// name.
        /// </summary>
        CaseIgnoringDictionary<string> argsWithValues = new CaseIgnoringDictionary<string>();
        /// <summary>
        /// Arguments that had neither '=' nor a leading / or -, kept in their original order.
        /// </summary>
        List<string> argsWithoutPrefix = new List<string>();

        #region constructor
        /// <summary>
        /// Initializes a new instance of the CommandLineReader class.
        /// </summary>
        /// <param name="args">Command line parameters</param>
        public CommandLineReader(string[] args)
        {
            setArgs(args);
        }
        #endregion

        #region public methods
        /// <summary>
        /// argName must not be null, since TrimStart is called on it directly. Returns true if the
        /// name appears either as a flag or as a name=value key.
        /// </summary>
        public bool HasArgument(string argName)
        {
            argName = argName.TrimStart('/', '-');
            return argSet.Contains(argName) || argsWithValues.ContainsKey(argName);
        }
        public string GetArgValue(string argName)
        {
            argName = argName.TrimStart('/','-');
            return argsWithValues.GetValueOrDefault(argName, null);
        }
        public void SetArgValue(string argName, string argValue)
        {
            argName = argName.TrimStart('/', '-');
            argsWithValues.AddOrReplace(argName, argValue);
        }
        public void AddArgument(string argName)
        {
            argName = argName.TrimStart('/', '-');
            argSet.AddIfNew(argName);
        }
        /// <summary>
        /// Unlike the other methods, accepts null and returns "" for it.
        /// </summary>
        public string TrimArgName(string argName)
        {
            return (argName ?? "").TrimStart('/', '-');
        }
        #endregion 
        #region private methods
        /// <summary>
        /// Collects the command line.
        /// Joins bracketed arguments and sorts them into flags,
        /// name=value pairs and arguments without prefix
        /// </summary>
        /// <param name="args">Passed paramenters</param>
        private void setArgs(string[] args)
        {
            List<string> argList = new List<string>();
            StringBuilder currentArg = new StringBuilder();
            // Format to [ filename ] when the name has an empty space!,还可以[ ext:'Params File|*.xml|All Files|*.*' ]处理属性键值对中有空格的情况
            bool inBracket = false;
            // Tokens are joined with single spaces from one starting with '[' up to one ending
            // with ']', and the brackets stay in the text: "[My" and "File.txt]" become "[My
            // File.txt]". A token that both starts with '[' and ends with ']' goes straight to the
            // else branch.
            foreach (string arg in args)
            {
                if ((arg.StartsWith("[") || inBracket) && !arg.EndsWith("]"))
                {
                    currentArg.Append(arg + " ");
                    inBracket = true;
                }
                else
                {
                    currentArg.Append(arg);
                    argList.Add(currentArg.ToString());
                    // Clearing is needed so the next argument does not inherit this one's text.
                    currentArg.Clear();
                    inBracket = false;
                }
            }
            // A bracket opened and never closed still gives its text as the last argument.
            if (inBracket)
                argList.Add(currentArg.ToString().TrimEnd(' '));

            // Args exposes this rejoined list, not the raw array passed in.
            this.args = argList;

            for (int i = 0; i < argList.Count; i++)
            {
                var curArg = argList[i];
                // Splits at the first '=', so the value may itself contain '=': "-out=a=b" gives
                // name "out" and value "a=b". A repeated name replaces the earlier value.
                if (curArg.Contains('='))
                {
                    string theName = TrimArgName(curArg.Substring(0, curArg.IndexOf('=')));
                    string theValue = curArg.Substring(curArg.IndexOf('=') + 1);
                    argsWithValues.AddOrReplace(theName, theValue);
                }
                else
                {
                    string parsedArg = TrimArgName(curArg);
                    // An argument counts as a flag only when trimming removed a prefix. "-v"
                    // becomes flag "v", while "v" goes to argsWithoutPrefix. A lone "-" trims to
                    // an empty flag.
                    if (parsedArg != curArg)
                    {
                        argSet.AddIfNew(parsedArg);
                    }
                    else
                    {
                        argsWithoutPrefix.Add(curArg);
                    }
                }
            }
        }
        #endregion
    }
}
