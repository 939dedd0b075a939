namespace UDP_SEARCH.Properties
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
                    resourceMan = new global::System.Resources.ResourceManager("UDP_SEARCH.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap ledgreen
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ledgreen"))); }
        }

        internal static global::System.Drawing.Bitmap ledred
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ledred"))); }
        }

        internal static global::System.Drawing.Bitmap none
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("none"))); }
        }
    }
}
