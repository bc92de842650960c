// Stands in for the phone's browser and file viewer: prints what it would open.
using System.IO;
using VallaNia.TennisTicker.Core;

namespace VallaNia.TennisTicker.Terminal
{
    public class LinkHandler : ILink
    {
        private readonly TextWriter output;

        public LinkHandler(TextWriter output)
        {
            this.output = output;
        }

        public void OpenUrl(string url)
        {
            output.WriteLine("(open link: " + url + ")");
        }

        public void OpenFile(string path)
        {
            output.WriteLine("(open file: " + path + ")");
        }
    }
}
