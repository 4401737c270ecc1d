// Stand-in for UnityEngine.UI.InputField (Unity UI); written for this project, no Unity code.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // Setting text keeps only the characters its content type accepts (as typing would), cut to characterLimit,
    // shows it in textComponent and fires onValueChanged when it changed. Selecting focuses the field; deselecting
    // (or DeactivateInputField) ends the edit and fires onEndEdit with the text.
    public class InputField : Selectable, IPointerClickHandler, ISubmitHandler
    {
        public enum ContentType { Standard = 0, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public enum CharacterValidation { None = 0, Integer, Decimal, Alphanumeric, Name, EmailAddress }
        public enum LineType { SingleLine = 0, MultiLineSubmit, MultiLineNewline }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] string m_Text = string.Empty;
        [SerializeField] ContentType m_ContentType = ContentType.Standard;
        public CharacterValidation characterValidation = CharacterValidation.None;
        public LineType lineType = LineType.SingleLine;
        public int characterLimit;
        public Text textComponent;
        public SubmitEvent onEndEdit = new SubmitEvent();
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        bool m_Focused, m_AllSelected;

        public ContentType contentType
        {
            get { return m_ContentType; }
            set
            {
                m_ContentType = value;
                switch (value)
                {
                    case ContentType.IntegerNumber: case ContentType.Pin: characterValidation = CharacterValidation.Integer; break;
                    case ContentType.DecimalNumber: characterValidation = CharacterValidation.Decimal; break;
                    case ContentType.Alphanumeric: characterValidation = CharacterValidation.Alphanumeric; break;
                    case ContentType.Name: characterValidation = CharacterValidation.Name; break;
                    case ContentType.EmailAddress: characterValidation = CharacterValidation.EmailAddress; break;
                    case ContentType.Custom: break;
                    default: characterValidation = CharacterValidation.None; break;
                }
                if (value != ContentType.Custom && value != ContentType.Standard && value != ContentType.Autocorrected && value != ContentType.Password)
                    lineType = LineType.SingleLine;
            }
        }

        public string text
        {
            get { return m_Text; }
            set
            {
                if (m_Text == value) return;
                string v = (value ?? "").Replace("\0", string.Empty);
                if (lineType == LineType.SingleLine) v = v.Replace("\n", "").Replace("\t", "");
                if (characterValidation != CharacterValidation.None)
                {
                    m_Text = "";
                    int n = characterLimit > 0 ? Math.Min(characterLimit, v.Length) : v.Length;
                    for (int i = 0; i < n; i++)
                    {
                        char c = Validate(m_Text, m_Text.Length, v[i]);
                        if (c != 0) m_Text += c;
                    }
                }
                else m_Text = characterLimit > 0 && v.Length > characterLimit ? v.Substring(0, characterLimit) : v;
                onValueChanged.Invoke(m_Text);
                UpdateLabel();
            }
        }

        // While focused, the host's typed characters (Input.inputString) edit the text: the first one replaces the text
        // selected on focus, backspace removes, Enter ends a single line.
        protected virtual void LateUpdate()
        {
            if (!m_Focused) return;
            // Appends only at the end of the text, with no caret, arrow keys, copy and paste or
            // undo, which Unity's field handles through its key events.
            string typed = Input.inputString;
            if (string.IsNullOrEmpty(typed)) return;
            string t = m_Text;
            foreach (char c in typed)
            {
                if (m_AllSelected && c != '\n' && c != '\r') { t = ""; m_AllSelected = false; if (c == '\b') continue; }
                if (c == '\b') { if (t.Length > 0) t = t.Substring(0, t.Length - 1); continue; }
                if ((c == '\n' || c == '\r') && lineType != LineType.MultiLineNewline) { text = t; DeactivateInputField(); return; }
                if (characterLimit > 0 && t.Length >= characterLimit) continue;
                char ok = Validate(t, t.Length, c);
                if (ok != 0) t += ok;
            }
            text = t;
        }

        protected char Validate(string text, int pos, char ch)
        {
            switch (characterValidation)
            {
                case CharacterValidation.Integer:
                case CharacterValidation.Decimal:
                    if (ch >= '0' && ch <= '9') return ch;
                    if (ch == '-' && pos == 0 && text.IndexOf('-') < 0) return ch;
                    if (ch == '.' && characterValidation == CharacterValidation.Decimal && text.IndexOf('.') < 0) return ch;
                    return (char)0;
                case CharacterValidation.Alphanumeric:
                    return char.IsLetterOrDigit(ch) && ch < 128 ? ch : (char)0;
                // Letters pass as typed here; Unity's Name validation also capitalizes the first
                // letter of each word and lowercases the rest.
                case CharacterValidation.Name:
                    return char.IsLetter(ch) || ch == ' ' || ch == '\'' ? ch : (char)0;
                // Unity's email check is stricter, for example allowing a single '@'; this stub
                // only rejects control, non-ASCII and the listed characters.
                case CharacterValidation.EmailAddress:
                    return ch > ' ' && ch < 127 && "()<>[]\\,;:\"".IndexOf(ch) < 0 ? ch : (char)0;
            }
            return ch;
        }

        void UpdateLabel()
        {
            // Shows the text as is even for Password or Pin, which Unity masks with asterisks.
            if (textComponent != null) textComponent.text = m_Text;
        }

        protected override void OnEnable() { base.OnEnable(); UpdateLabel(); }

        public void ActivateInputField() { if (IsActive() && IsInteractable() && !m_Focused) { m_Focused = true; m_AllSelected = true; } }
        public void DeactivateInputField()
        {
            if (!m_Focused) return;
            m_Focused = false;
            onEndEdit.Invoke(m_Text);
        }
        public override void OnSelect(BaseEventData eventData) { base.OnSelect(eventData); ActivateInputField(); }
        public override void OnDeselect(BaseEventData eventData) { DeactivateInputField(); base.OnDeselect(eventData); }
        public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) ActivateInputField(); }
        public virtual void OnSubmit(BaseEventData eventData) { if (m_Focused) DeactivateInputField(); else ActivateInputField(); }
    }
}
