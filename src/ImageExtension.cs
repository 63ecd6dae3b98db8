/*
 * Keeps a sprite on this object in step with SpriteSettings. Awake picks either a UI Image or a
 * SpriteRenderer by extensionType and subscribes UpdateSprite to the load event for the chosen
 * ImageType, and OnDestroy removes it. Each later load event writes the new sprite to whichever of
 * the two was fetched.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Scrpts
{
    public class ImageExtension : MonoBehaviour
    {
        public enum ImageExtensionType
        {
            Image,
            SpriteRenderer
        }

        [SerializeField] private ImageType type;
        [SerializeField] private ImageExtensionType extensionType;

        private Image image;
        private SpriteRenderer spriteRenderer;

        private void Awake()
        {
            if (extensionType == ImageExtensionType.Image)
            {
                image = GetComponent<Image>();
            }
            else
            {
                spriteRenderer = GetComponent<SpriteRenderer>();
            }

            // Registration and removal use the same serialized type, so the two switches must map
            // each ImageType to the same static event, or the handler would stay subscribed after
            // the object is destroyed.
            RegisterHandlers(type);
        }

        private void OnDestroy()
        {
            UnregisterHandlers(type);
        }

        private void RegisterHandlers(ImageType type)
        {
            switch (type)
            {
                case ImageType.Fields:
                    SpriteSettings.OnLoadGameFields += UpdateSprite;
                    break;
                case ImageType.MenuBackground:
                    SpriteSettings.OnLoadMenuBackground += UpdateSprite;
                    break;
                case ImageType.GameBackground:
                    SpriteSettings.OnLoadGameBackground += UpdateSprite;
                    break;
                case ImageType.GameGridBackground:
                    SpriteSettings.OnLoadGameGridBackground += UpdateSprite;
                    break;
                // Any other ImageType falls back to the game fields event, as the removal switch
                // does.
                default:
                    SpriteSettings.OnLoadGameFields += UpdateSprite;
                    break;
            }
        }

        private void UnregisterHandlers(ImageType type)
        {
            switch (type)
            {
                case ImageType.Fields:
                    SpriteSettings.OnLoadGameFields -= UpdateSprite;
                    break;
                case ImageType.MenuBackground:
                    SpriteSettings.OnLoadMenuBackground -= UpdateSprite;
                    break;
                case ImageType.GameBackground:
                    SpriteSettings.OnLoadGameBackground -= UpdateSprite;
                    break;
                case ImageType.GameGridBackground:
                    SpriteSettings.OnLoadGameGridBackground -= UpdateSprite;
                    break;
                default:
                    SpriteSettings.OnLoadGameFields -= UpdateSprite;
                    break;
            }
        }

        private void UpdateSprite(Sprite newSprite)
        {
            // Only the component named by extensionType was fetched in Awake, so the other field
            // is null here.
            if (extensionType == ImageExtensionType.Image)
            {
                image.sprite = newSprite;
            }
            else
            {
                spriteRenderer.sprite = newSprite;
            }
        }
    }
}
