// Stand-in for TextMesh Pro (TMPro), Unity's text renderer: text graphics holding their string.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        [SerializeField] protected string m_text = "";

        public virtual string text { get => m_text; set => m_text = value; }
    }

    public class TextMeshPro : TMP_Text { }

    public class TextMeshProUGUI : TMP_Text { }
}
