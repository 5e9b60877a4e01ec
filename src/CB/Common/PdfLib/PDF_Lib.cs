/*
 * Holds plain data for writing PDFs: an object's bytes or integer value with its generation number
 * and stream offset, the document settings with their defaults, and cross-reference entries. These
 * types have no behaviour of their own; other code fills and reads their fields.
 */
using System;

namespace GALRANIA.Common.PdfLib
{
    class PdfObject
    {
        internal byte[] Bytes;
        /// <summary>
        /// -1 marks an object built with the parameterless constructor, which also starts with an
        /// empty byte array rather than null.
        /// </summary>
        internal int GenerationNumber = -1;
        internal long StreamOffset;
        internal int Value;

        internal PdfObject()
        {
            Bytes = new byte[0];
        }
        /// <summary>
        /// Constructor for byte content with its offset; Value stays 0.
        /// </summary>
        internal PdfObject(int generationNumber, byte[] bytes, long streamOffset)
        {
            GenerationNumber = generationNumber;
            Bytes = bytes;
            StreamOffset = streamOffset;
        }
        /// <summary>
        /// Constructor for an integer value. Bytes stays null here, unlike with the parameterless
        /// constructor.
        /// </summary>
        internal PdfObject(int generationNumber, int value)
        {
            GenerationNumber = generationNumber;
            Value = value;
        }
    }

    class PdfSettings {
        internal string UserPassword = string.Empty;
        internal string OwnerPassword = string.Empty;
        /// <summary>
        /// All eight permission flags are allowed by default, so Allowed starts at 255. Clearing
        /// Copy, for example, gives 251.
        /// </summary>
        internal Permissions Allowed = Permissions.Print | Permissions.PrintHiRes | Permissions.Copy | Permissions.Change | Permissions.Comment | Permissions.FillForms | Permissions.ContentAccessible | Permissions.Assemble;
        internal PageLayout Layout = PageLayout.SinglePage;
        internal int StartPage = 1;
        internal Magnification Magnify = Magnification.Fit;
        internal bool FullScreen = false;
        internal string Title = string.Empty;
        internal bool ShowMenuBar = true;
        internal bool ShowToolBars = true;
        internal Navigation Navigate = Navigation.Thumbnails;
        internal bool ResizeToPage = false;
        internal bool Center = false;
        internal bool ShowTitle = false;
        internal bool ShowWindowControls = true;
        internal string Bookmarks = string.Empty;
        internal Guid Flavour = new Guid("{2B1F36CB-D295-45c4-85CB-11D743DFDBE4}");
        internal bool SplitFile = false;
        internal string PartName = "_Part_<PartNumberWithZero[3]>_of_<PartCountWithZero[3]>";
        internal bool ClearPartName = true;
        internal int MaximumFileSize = 5000;
        internal bool UseCustomProperties = false;
        internal string[] CustomProperties = new string[0];

        internal enum Magnification {
            Default,
            ActualSize,
            Fit,
            FitHorizontal,
            FitVertical,
            Scale10,
            Scale25,
            Scale50,
            Scale75,
            Scale100
        }

        internal enum Navigation {
            None,
            Thumbnails,
            Bookmarks
        }

        internal enum PageLayout {
            Default,
            SinglePage,
            OneColumn,
            TwoPageLeft,
            TwoColumnLeft,
            TwoPageRight,
            TwoColumnRight
        }

        /// <summary>
        /// Each member is a separate bit, so values combine with |; for example, Print | Copy is 5.
        /// </summary>
        [Flags]
        internal enum Permissions {
            Print = 1,
            PrintHiRes = 1 << 1,
            Copy = 1 << 2,
            Change = 1 << 3,
            Comment = 1 << 4,
            FillForms = 1 << 5,
            ContentAccessible = 1 << 6,
            Assemble = 1 << 7
        }
    }

    /// <summary>
    /// An immutable triple of offset, first and count, set once by the constructor.
    /// </summary>
    class XRef
    {
        internal readonly int Offset;
        internal readonly int First;
        internal readonly int Count;

        internal XRef(int offset, int first, int count)
        {
            Offset = offset;
            First = first;
            Count = count;
        }
    }
}
