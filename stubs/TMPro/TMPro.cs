// Stand-in for TextMesh Pro's text, dropdown and input field, written from the project's calls
// and the host's needs; not TextMesh Pro. Nothing is drawn.
using System;
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class TextMeshProUGUI : TMP_Text { }

    /// <summary>
    /// With a placeholder, -1 stands for no selection.
    /// </summary>
    public class TMP_Dropdown : Behaviour
    {
        public TMP_Text placeholder;
        [SerializeField] private int m_Value;

        public int value
        {
            get => m_Value;
            set => m_Value = Math.Max(value, placeholder != null ? -1 : 0);
        }
    }

    public abstract class TMP_InputValidator : UnityEngine.Object
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }

    public class TMP_InputField : Behaviour
    {
        public TMP_Text textComponent;
        public TMP_InputValidator inputValidator;
        public string text = "";
        public int caretPosition;

        /// <summary>
        /// A typed character: the validator, where there is one, writes the text and the caret.
        /// </summary>
        public void OnCharacter(char ch)
        {
            string newText = text;
            int pos = caretPosition;
            if (inputValidator == null)
            {
                newText = newText.Insert(pos++, ch.ToString());
            }
            else
            {
                inputValidator.Validate(ref newText, ref pos, ch);
            }
            text = newText;
            caretPosition = pos;
            textComponent.text = text;
        }
    }
}
