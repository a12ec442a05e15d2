/*
 * Exercises the spell checker the way callers reach it: through NetObj, which loads the built
 * program, creates an instance by class name and calls methods by name with queued parameters.
 * Each test gets a new instance from the constructor, and each checkSpelling call sets the results
 * that the getters read afterwards, so the order of calls matters. The tests cover misspelt and
 * correct words, a language without a dictionary, a word added at run time, letter checks and the
 * input language taken from LANG.
 */
using System;
using System.IO;
using Mitavan.Invoker;
using Xunit;

namespace Mitavan.Tests
{
    /// <summary>
    /// SpellChecker as its callers use it: loaded through NetObj, created by name, called by name.
    /// </summary>
    public class SpellCheckerTests : IDisposable
    {
        readonly NetObj netObj = new NetObj();
        /// <summary>
        /// The created SpellChecker instance, taken from netObj after CreateInstance; every call
        /// and its return value goes through it.
        /// </summary>
        readonly NetObj checker;

        public SpellCheckerTests()
        {
            // A return of 0 means the load succeeded; the path points at the Debug net48 build
            // output under the repository root, so that build must exist first.
            Assert.Equal(0, netObj.LoadAssembly(Path.Combine(TestEnv.RepoRoot, "SpellCheckerCS", "bin", "Debug", "net48", "SpellCheckerCS.exe")));
            Assert.Equal(0, netObj.CreateInstance("SpellChecker"));
            checker = netObj.ReturnObj();
        }

        public void Dispose()
        {
            // Only the loading object is disposed; the instance object is released only through
            // whatever netObj does.
            netObj.Dispose();
        }

        /// <summary>
        /// Each argument is queued by its runtime type, char or string, in order, before the call;
        /// any other type throws InvalidCastException on the string cast. The same checker is
        /// returned so the caller can read the return value.
        /// </summary>
        NetObj Call(string method, params object[] args)
        {
            foreach (object arg in args)
            {
                if (arg is char)
                    checker.AddParamChar((char)arg);
                else
                    checker.AddParamString((string)arg);
            }
            Assert.Equal(0, checker.Call(method));
            return checker;
        }

        string[] Results()
        {
            // The four results of the last checkSpelling, in a fixed order: action, suggestions as
            // a comma list, replacement, and indices.
            return new[] { Call("getCorrectiveAction").ReturnString(), Call("getSuggestions").ReturnString(), Call("getReplacement").ReturnString(), Call("getIndices").ReturnString() };
        }

        [Fact]
        public void SupportedLanguagesListTheInstalledDictionaries()
        {
            Assert.Contains("en-US", Call("getSupportedLanguages").ReturnString().Split(','));
        }

        [Fact]
        public void CheckGivesSuggestionsReplacementAndIndicesForAMisspeltWord()
        {
            // checkSpelling returns true when it finds a mistake.
            Assert.True(Call("checkSpelling", "recieve", "en-US").ReturnBool());
            string[] results = Results();
            Assert.Equal("GET_SUGGESTIONS", results[0]);
            Assert.Contains("receive", results[1].Split(','));
            // The replacement is the first entry of the suggestion list.
            Assert.Equal(results[1].Split(',')[0], results[2]);
            // Indices give start and length: "recieve" starts at 0 and is 7 characters long.
            Assert.Equal("0,7", results[3]);

            Assert.False(Call("checkSpelling", "house", "en-US").ReturnBool());
            // A correct word resets all four results, so nothing from the earlier misspelt word
            // remains.
            Assert.Equal(new[] { "NONE", "", "", "" }, Results());

            // A language without a dictionary finds nothing wrong.
            Assert.False(Call("checkSpelling", "recieve", "xx-XX").ReturnBool());
        }

        [Fact]
        public void ASecondCheckOverwritesTheFirstsResults()
        {
            Call("checkSpelling", "accomodation", "en-US");
            string first = Call("getSuggestions").ReturnString();
            Call("checkSpelling", "teh", "en-US");
            string[] second = Results();
            Assert.NotEqual(first, second[1]);
            Assert.DoesNotContain("accommodation", second[1]);
            // "teh" is found at 0 with length 3, which shows the indices belong to the second
            // check.
            Assert.Equal("0,3", second[3]);
        }

        [Fact]
        public void AnAddedWordPassesLaterChecks()
        {
            Assert.True(Call("checkSpelling", "Mitavanish", "en-US").ReturnBool());
            // addWord takes the word and the language; the next check of the same word in that
            // language finds nothing wrong.
            Call("addWord", "Mitavanish", "en-US");
            Assert.False(Call("checkSpelling", "Mitavanish", "en-US").ReturnBool());
        }

        [Fact]
        public void LettersAreTheDictionarysWordCharactersOrUnicodeLetters()
        {
            Assert.True(Call("isAlpha", 'a', "en-US").ReturnBool());
            Assert.True(Call("isAlpha", 'é', "en-US").ReturnBool());
            // '7' counts as a letter for en-US, which fits the dictionary's word characters in the
            // test name, while '!' does not.
            Assert.True(Call("isAlpha", '7', "en-US").ReturnBool());
            Assert.False(Call("isAlpha", '!', "en-US").ReturnBool());
            // With no dictionary for xx-XX, '7' falls back to the Unicode letter test and fails.
            Assert.False(Call("isAlpha", '7', "xx-XX").ReturnBool());
        }

        [Fact]
        public void InputLanguageFollowsTheLocale()
        {
            string lang = Environment.GetEnvironmentVariable("LANG");
            try
            {
                Environment.SetEnvironmentVariable("LANG", "de_DE.UTF-8");
                // LANG is read on each call: de_DE gives LCID 1031, en_US gives 1033, and the
                // plain "C" locale gives 0.
                Assert.Equal(1031, Call("getInputLanguageLcid").ReturnInt());
                Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
                Assert.Equal(1033, Call("getInputLanguageLcid").ReturnInt());
                Environment.SetEnvironmentVariable("LANG", "C");
                Assert.Equal(0, Call("getInputLanguageLcid").ReturnInt());
            }
            finally
            {
                // The earlier LANG is put back even when an assertion fails, so later tests in the
                // same process see the usual locale.
                Environment.SetEnvironmentVariable("LANG", lang);
            }
        }
    }
}
