using System.ComponentModel;
using System.Globalization;
using System.Resources;

namespace ItemRT_Editor.Properties
{
    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("ItemRT_Editor.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static byte[] dar
        {
            get { return (byte[])ResourceManager.GetObject("dar", resourceCulture); }
        }

        internal static System.Drawing.Icon icon
        {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("icon", resourceCulture); }
        }

        internal static byte[] ItemPMT
        {
            get { return (byte[])ResourceManager.GetObject("ItemPMT", resourceCulture); }
        }

        internal static byte[] rt_header
        {
            get { return (byte[])ResourceManager.GetObject("rt_header", resourceCulture); }
        }

        internal static string strTableAIO
        {
            get { return ResourceManager.GetString("strTableAIO", resourceCulture); }
        }

        internal static string strTableColumnAIO
        {
            get { return ResourceManager.GetString("strTableColumnAIO", resourceCulture); }
        }

        internal static string strTableFilter
        {
            get { return ResourceManager.GetString("strTableFilter", resourceCulture); }
        }

        internal static string strTableRowAIO
        {
            get { return ResourceManager.GetString("strTableRowAIO", resourceCulture); }
        }

        internal static string strTableRowFilter
        {
            get { return ResourceManager.GetString("strTableRowFilter", resourceCulture); }
        }

        internal static string strTableRowSingleID
        {
            get { return ResourceManager.GetString("strTableRowSingleID", resourceCulture); }
        }

        internal static string strTableSingleID
        {
            get { return ResourceManager.GetString("strTableSingleID", resourceCulture); }
        }

        internal static byte[] unitxt_j
        {
            get { return (byte[])ResourceManager.GetObject("unitxt_j", resourceCulture); }
        }
    }
}
