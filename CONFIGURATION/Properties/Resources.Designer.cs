namespace CONFIGURATION.Properties
{
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("CONFIGURATION.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap switch_on2
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("switch_on2"))); }
        }

        internal static global::System.Drawing.Bitmap switch_off2
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("switch_off2"))); }
        }
    }
}
