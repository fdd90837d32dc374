// Part of the stand-in for PDFTron PDFNet, written for this project. It is NOT the real library.

using pdftron.PDF.Annots;

namespace pdftron.PDF.Tools
{
    /// <summary>
    /// a tool of the ToolManager; what a click on a page does is decided by its mode
    /// </summary>
    public class Tool
    {
        /// <summary>made by ToolManager.CreateTool</summary>
        internal Tool(ToolManager.ToolType mode)
        {
            ToolMode = mode;
        }

        /// <summary>the tool's mode</summary>
        public ToolManager.ToolType ToolMode { get; }
    }

    /// <summary>
    /// the tool that puts a rubber stamp on a page
    /// </summary>
    public class RubberStampCreate : Tool
    {
        /// <summary>made by ToolManager.CreateTool</summary>
        internal RubberStampCreate()
            : base(ToolManager.ToolType.RubberStamp)
        {
        }

        /// <summary>the stamp's text; e_Unknown gives a stamp without /Name (shown as "Draft" by PDF readers)</summary>
        public RubberStamp.Icon Icon { get; set; } = RubberStamp.Icon.e_Unknown;
    }
}
