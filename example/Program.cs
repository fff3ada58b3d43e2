using System;

namespace cntlDigPerson
{
    // Does a page's part: creates the control, then calls GetText and Verify_Str(feature set, template).
    class Program
    {
        static void Main(string[] args)
        {
            Verify control = new Verify();
            Console.WriteLine(control.GetText());
            // With fewer than two arguments, this indexing throws after the text line prints.
            Console.WriteLine(control.Verify_Str(args[0], args[1]));
        }
    }
}
