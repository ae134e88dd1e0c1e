using System;

using Avalonia.Layout;

namespace AppUiFramework.DataGrid
{
    /// <summary>
    /// A column of a PlasticTable: its name (header and key of its saved width and sort), its
    /// default width (int.MaxValue takes the space left), the parts its cells show and how the
    /// cell content is aligned.
    /// </summary>
    public class PlasticTableColumn
    {
        [Flags]
        public enum RenderType
        {
            CheckBox = 1,
            Image = 2,
            Avatars = 4,
            Text = 8,
            Link = 16,
            Badge = 32
        }

        public string Name { get; }
        public int DefaultWidth { get; }
        public RenderType RenderTypes { get; }
        public HorizontalAlignment ContentAlignment { get; }

        public PlasticTableColumn(
            string name,
            int defaultWidth,
            RenderType renderTypes,
            HorizontalAlignment contentAlignment = HorizontalAlignment.Left)
        {
            Name = name;
            DefaultWidth = defaultWidth;
            RenderTypes = renderTypes;
            ContentAlignment = contentAlignment;
        }
    }
}
