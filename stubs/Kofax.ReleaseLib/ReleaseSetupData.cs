// Stand-in for the Kofax Capture host's release interop (Kofax.ReleaseLib), which can't be had here:
// the setup data of one batch class, kept in a small XML file of IndexField, BatchVariable and
// BatchField elements and the Setup element that Apply writes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Kofax.ReleaseLib {
    public class ReleaseSetupData : IReleaseSetupData {
        private static readonly ImageType[] m_ImageTypes = {
            new ImageType(0, "Multipage TIFF - CCITT Group 3", 1),
            new ImageType(1, "TIFF - CCITT Group 4", 0),
            new ImageType(2, "Multipage TIFF - Uncompressed", 1),
            new ImageType(5, "Multipage TIFF - CCITT Group 4", 1)
        };

        private readonly string m_FileName;
        private readonly XDocument m_BatchClass;

        public ReleaseSetupData(string fileName) {
            m_FileName = fileName;
            m_BatchClass = XDocument.Load(fileName);
            XElement root = m_BatchClass.Root;
            IndexFields = root.Elements("IndexField").Select(e => (IIndexField)new IndexField((string)e.Attribute("Name"), (int)e.Attribute("FieldID"),
                (KfxIndexFieldType)Enum.Parse(typeof(KfxIndexFieldType), (string)e.Attribute("Type")))).ToList();
            BatchVariableNames = root.Elements("BatchVariable").Select(e => (string)e.Attribute("Name")).ToList();
            BatchFields = root.Elements("BatchField").Select(e => (string)e.Attribute("Name")).ToList();
            CustomProperties = new CustomProperties();
            Links = new Links();

            XElement setup = root.Element("Setup");
            if (setup != null) {
                Password = (string)setup.Attribute("Password");
                ImageFilePath = (string)setup.Attribute("ImageFilePath");
                TextFilePath = (string)setup.Attribute("TextFilePath");
                KofaxPDFPath = (string)setup.Attribute("KofaxPDFPath");
                SkipFirstPage = (int)setup.Attribute("SkipFirstPage");
                KofaxPDFReleaseScriptEnabled = (bool)setup.Attribute("KofaxPDFReleaseScriptEnabled");
                foreach (XElement property in setup.Elements("CustomProperty")) {
                    CustomProperties[(string)property.Attribute("Name")] = (string)property.Attribute("Value");
                }
                foreach (XElement link in setup.Elements("Link")) {
                    Links.Add((string)link.Attribute("Source"), (KfxLinkSourceType)Enum.Parse(typeof(KfxLinkSourceType), (string)link.Attribute("SourceType")),
                        (string)link.Attribute("Destination"));
                }
            }
        }

        public ICustomProperties2 CustomProperties { get; private set; }
        public string Password { get; set; }
        public IEnumerable ImageTypes { get { return m_ImageTypes; } }
        public IEnumerable<string> BatchVariableNames { get; private set; }
        public IEnumerable<string> BatchFields { get; private set; }
        public IEnumerable<IIndexField> IndexFields { get; private set; }
        public Links Links { get; private set; }
        public string ImageFilePath { get; set; }
        public string TextFilePath { get; set; }
        public string KofaxPDFPath { get; set; }
        public int SkipFirstPage { get; set; }
        public bool KofaxPDFReleaseScriptEnabled { get; set; }

        /// <summary>
        /// Stores the setup in the batch class file, where the release finds it.
        /// </summary>
        public void Apply() {
            m_BatchClass.Root.Elements("Setup").Remove();
            m_BatchClass.Root.Add(new XElement("Setup",
                new XAttribute("Password", Password ?? string.Empty),
                new XAttribute("ImageFilePath", ImageFilePath ?? string.Empty),
                new XAttribute("TextFilePath", TextFilePath ?? string.Empty),
                new XAttribute("KofaxPDFPath", KofaxPDFPath ?? string.Empty),
                new XAttribute("SkipFirstPage", SkipFirstPage),
                new XAttribute("KofaxPDFReleaseScriptEnabled", KofaxPDFReleaseScriptEnabled),
                ((CustomProperties)CustomProperties).Select(p => new XElement("CustomProperty", new XAttribute("Name", p.Key), new XAttribute("Value", p.Value))),
                Links.Select(l => new XElement("Link", new XAttribute("Source", l.Source), new XAttribute("SourceType", l.SourceType), new XAttribute("Destination", l.Destination)))));
            // This stub keeps the setup as a Setup element of the XML file it loaded and rewrites
            // that file on Apply; Kofax Capture stores release setup with the batch class in its
            // own database.
            m_BatchClass.Save(m_FileName);
        }
    }

    public class CustomProperties : Dictionary<string, string>, ICustomProperties2 {
        public new string this[string name] {
            get {
                string value;
                if (!TryGetValue(name, out value)) {
                    throw new KeyNotFoundException("The custom property " + name + " does not exist.");
                }
                return value;
            }
            set { base[name] = value; }
        }
    }

    public class Links : List<Link> {
        public void RemoveAll() {
            Clear();
        }

        public void Add(string source, KfxLinkSourceType sourceType, string destination) {
            Add(new Link(source, sourceType, destination));
        }
    }

    public class Link {
        public Link(string source, KfxLinkSourceType sourceType, string destination) {
            Source = source;
            SourceType = sourceType;
            Destination = destination;
        }

        public string Source { get; private set; }
        public KfxLinkSourceType SourceType { get; private set; }
        public string Destination { get; private set; }
    }

    public class IndexField : IIndexField {
        public IndexField(string name, int fieldId, KfxIndexFieldType type) {
            Name = name;
            FieldID = fieldId;
            Type = type;
        }

        public string Name { get; private set; }
        public int FieldID { get; private set; }
        public KfxIndexFieldType Type { get; private set; }
    }

    public class ImageType {
        public ImageType(int type, string description, int multiplePage) {
            Type = type;
            Description = description;
            MultiplePage = multiplePage;
        }

        public int Type { get; private set; }
        public string Description { get; private set; }
        public int MultiplePage { get; private set; }
    }
}
