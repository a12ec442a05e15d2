/*
 * Constructs a SpellChecker and exits without calling any native function.
 */
using System;

namespace SpellCheckerCS
{
    class Program
    {
        [STAThread]
        static void Main()
        {
            new SpellChecker();
        }
    }
}
