using System.Drawing;

namespace ZalvaVo.Properties
{
    /// <summary>
    /// The player's embedded images.
    /// </summary>
    internal static class Resources
    {
        private static Bitmap tsplayerImage;

        /// <summary>
        /// The picture shown before playback: a blank placeholder.
        /// </summary>
        internal static Bitmap tsplayer
        {
            get
            {
                if (Resources.tsplayerImage == null)
                {
                    Resources.tsplayerImage = new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("ZalvaVo.Properties.tsplayer.png"));
                }
                return Resources.tsplayerImage;
            }
        }
    }
}
