/*
 * Two TextMeshPro input validators. Each is handed the current text, the caret position and the
 * typed character. Each returns the char 0 to refuse input, and each appends accepted input to the
 * text itself and moves pos.
 */
using UnityEngine;
 
namespace TMPro
{
    [System.Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {
        // Custom text input validation function
        public override char Validate(ref string text, ref int pos, char ch)
        {
            // Only 0 to 9 are taken; the digit is appended at the end of the text whatever pos is,
            // and pos moves one step forward.
            if (ch >= '0' && ch <= '9')
            {
                text += ch;
                pos += 1;
                return ch;
            }

            return (char)0;
        }
    }

    [System.Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        // Custom text input validation function
        public override char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log("Trying to validate...");
            // Non-digits are refused at once, so the parentheses, space and hyphen come only from
            // the cases below.
            if ((ch < '0' || ch > '9'))
            {
                return (char)0;
            }
            int length = text.Length;

            // Every pass overwrites pos, but text changes only when i equals the current length,
            // so the final pass decides both results; typing into empty text goes "(5", "(55",
            // "(555) ", "(555) 1", and on to "(555) 123-4567".
            for (int i = 0; i < length + 1; i++)
            {
                switch (i)
                {
                    case 0:
                        if (i == length)
                        {
                            // The string plus char joins them as text, so for an empty text and ch
                            // 5 the result is "(5" with pos 2.
                            text += "(" + ch;
                        }
                        pos = 2;
                        break;
                    case 1:
                        if (i == length)
                        {
                            text += ch;
                        }
                        pos =2;
                        break;
                    case 2:
                        if (i == length)
                        {
                            text += ch;
                        }
                        pos = 3;
                        break;
                    case 3:
                        if (i == length)
                        {
                            // Here char plus string concatenates, so text "(55" and ch 5 give
                            // "(555) " with length 6, which case 6 handles next.
                            text += ch + ") ";
                        }
                            pos = 6;
                        break;
                    case 4:
                        if (i == length)
                        {
                            // Reached when the text stands at four characters, as in "(555"; the
                            // closing parenthesis and space go in ahead of the digit.
                            text += ") " + ch;
                        }
                            pos = 7;
                        break;
                    case 5:
                        if (i == length)
                        {
                            text += " " + ch;
                        }
                            pos = 7;
                        break;
                    case 6:
                        if (i == length)
                        {
                            text += ch;
                        }
                            pos = 7;
                        break;
                    case 7:
                        if (i == length)
                        {
                            text += ch;
                        }
                            pos = 8;
                        break;
                    case 8:
                        if (i == length)
                        {
                            // At length 8, as in "(555) 12", the digit is followed by a hyphen,
                            // giving length 10 for case 10.
                            text += ch + "-";
                        }
                            pos = 10;
                        break;
                    case 9:
                        if (i == length)
                        {
                            // Reached at length 9, as in "(555) 123"; the hyphen goes in ahead of
                            // the digit.
                            text += "-" + ch;
                        }
                            pos = 11;
                        break;
                    case 10:
                        if (i == length)
                        {
                            text += ch;
                        }
                            pos = 11;
                        break;
                    case 11:
                        if (i == length)
                        {
                            text += ch;
                        }
                            pos = 12;
                        break;
                    case 12:
                        if (i == length)
                        {
                            text += ch;
                        }
                            pos = 13;
                        break;
                    case 13:
                        if (i == length)
                        {
                            text += ch;
                        }
                            pos = 14;
                        break;
                }
            }
                // With 14 or more characters, no case matches the final pass, so nothing is
                // appended, pos is left at 14 from case 13, and ch is still returned.
                return ch;
        }
    }
}
