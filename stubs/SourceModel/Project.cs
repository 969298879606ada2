// Stand-in for the shell framework's source model: a project and its XML.
using System.Xml.Linq;

namespace NationalInstruments.SourceModel
{
    public sealed class Project
    {
        public Project(string filePath, XElement root)
        {
            FilePath = filePath;
            Root = root;
        }

        public string FilePath { get; }

        public XElement Root { get; }
    }
}
