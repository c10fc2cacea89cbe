using UnityEngine;
using UnityEngine.UI;

namespace LorvaTor
{
    /// <summary>
    /// The framework's button type; menus look it up by this type.
    /// </summary>
    public class ExtendedButton : Button
    {
    }

    /// <summary>
    /// Two-state icon: Set shows OnSprite or OffSprite on the Image (this object's when unset).
    /// </summary>
    public class ImageToggle : MonoBehaviour
    {
        public Image Image;
        public Sprite OnSprite;
        public Sprite OffSprite;

        public bool IsOn { get; private set; }

        public void Set(bool i_IsOn)
        {
            IsOn = i_IsOn;

            if (Image == null)
            {
                Image = GetComponent<Image>();
            }

            if (Image != null)
            {
                Image.sprite = i_IsOn ? OnSprite : OffSprite;
            }
        }
    }
}
