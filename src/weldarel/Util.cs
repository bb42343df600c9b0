using System.Globalization;
using UnityEngine;

namespace weldarel
{
    public class Util
    {
        private static Sprite[] avatarPlayer;

        public static Sprite createSprite(string path)
        {
            return Resources.Load<Sprite>(path);
        }

        public static Sprite[] createSprites(string path)
        {
            return Resources.LoadAll<Sprite>(path);
        }

        /// <summary>
        /// The avatar sheet (hair_, body_, coat_, shoes_ slices), loaded once.
        /// </summary>
        public static Sprite[] getAvatarPlayer()
        {
            if (avatarPlayer == null)
            {
                avatarPlayer = createSprites("Models/Player/avatar");
            }
            return avatarPlayer;
        }

        /// <summary>
        /// Groups thousands with commas: 25000 gives "25,000".
        /// </summary>
        public static string FormatCurrency(long money)
        {
            return money.ToString("#,0", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Loads assetName from the local Resources (url is the download server, empty for local
        /// assets) and hands it to the listener with param.
        /// </summary>
        public static void loadingAsset(string url, string assetName, object param, ADownload listener)
        {
            listener.loadAssetComplete(assetName, param, Resources.Load(assetName));
        }
    }
}
