using System;
using UnityEngine;

namespace Scrpts
{
    /// <summary>
    /// The skin categories that SpriteSettings offers and ImageExtension follows.
    /// </summary>
    public enum ImageType
    {
        Fields,
        MenuBackground,
        GameBackground,
        GameGridBackground
    }

    /// <summary>
    /// The selected sprite's index in each category.
    /// </summary>
    [Serializable]
    public class ImagesData
    {
        public int GameFieldSpriteIndex;
        public int GameBackgroundSpriteIndex;
        public int MenuBackgroundSpriteIndex;
        public int GameGridBackgroundSpriteIndex;
    }

    /// <summary>
    /// Every sprite offered in each category.
    /// </summary>
    [Serializable]
    public class AllImagesData
    {
        public Sprite[] GameFieldSprites;
        public Sprite[] GameBackgroundSprites;
        public Sprite[] MenuBackgroundSprites;
        public Sprite[] GameGridBackgroundSprites;
    }
}
