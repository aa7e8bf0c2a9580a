/*
 * Turns JSON text into a Node tree with a state machine that works one character at a time:
 * currState holds the handler for the next character, and each handler either takes the character
 * or switches to another state. Finished values go through AddNode into workingNode, and bracket
 * handlers move workingNode down into new containers and back up through Parent. All state lives
 * in static fields that every call shares and that Parse resets at its start. The parser is
 * lenient: whitespace and unknown characters are skipped, literals ignore case, missing values
 * become nulls and numbers that fail to parse become 0.
 */
using System;
using System.Globalization;
using System.Text;

namespace LANVELIN.Json
{
    public static class Parser
    {
        /// <summary>
        /// Handler for the next character; a handler that ends a token sets CommaState or
        /// DefaultState.
        /// </summary>
        private static Action currState;
        private static char ch;
        /// <summary>
        /// Collects the text of the current number, string or key, and is cleared once the token is
        /// turned into a node.
        /// </summary>
        private static StringBuilder builder = new StringBuilder();
        /// <summary>
        /// True while the next string is a member name and not a value.
        /// </summary>
        private static bool parsingKey;
        /// <summary>
        /// True while an object member's value is still to come; AddNode then stores the value
        /// under pairKey.
        /// </summary>
        private static bool parsingPair;
        private static string pairKey;
        private static char[] unicodeSeq = new char[4];
        private static Node workingNode;
        /// <summary>
        /// Hidden array that receives the top-level values. Its Parent is null, so an unmatched
        /// closing bracket leaves workingNode null and AddNode drops every later value.
        /// </summary>
        private static Node rootNode = Node.NewArray();

        public static Node Parse(string json)
        {
            currState = DefaultState;
            ch = '\0';
            parsingPair = false;
            parsingKey = false;
            rootNode.Clear();
            workingNode = rootNode;
            builder.Clear();

            foreach (char c in json)
            {
                ch = c;
                currState();
            }

            // A final '\0' flushes a token still in progress; a bare "42" only becomes a number
            // when IntegerState sees a non-digit.
            if (currState != null)
            {
                ch = '\0';
                currState();
            }

            // Only the first top-level value is returned: "1 2" adds both values to rootNode but
            // gives 1. Empty or all-whitespace input gives a new null node.
            if (rootNode.HasChildren)
            {
                Node result = rootNode.Get(0);
                // Detaching keeps the result from pointing back at the shared rootNode.
                result.DetachFromParent();
                return result;                
            }
            else
                return Node.NewNull();
        }

        /// <summary>
        /// Starts a new token from the current character; anything not matched here, including
        /// whitespace and ':', is skipped.
        /// </summary>
        private static void DefaultState()
        {
            // Literal detection ignores case, so NULL, True and FALSE are accepted.
            if (ch == 'n' || ch == 'N')
            {
                currState = NullValueN;
            }
            else if (ch == 't' || ch == 'T')
            {
                currState = TrueValueT;
            }
            else if (ch == 'f' || ch == 'F')
            {
                currState = FalseValueF;
            }
            else if (Char.IsDigit(ch) || ch == '-' || ch == '+')
            {
                builder.Append(ch);
                currState = IntegerState;
            }
            else if (ch == '.')
            {
                builder.Append(ch);
                currState = DecimalState;
            }
            else if (ch == '"')
            {
                currState = StringState;
            }
            else if (ch == ',')
            {
                // A comma met here means the value is missing, e.g. [1,,2] parses as [1,null,2].
                AddNode(Node.NewNull()); // when in an object value position and we hit a comma its ok to consider it null
                // Inside an object, a comma means the next string is a key.
                parsingPair = parsingKey = workingNode?.IsObject == true;
            }
            else if (ch == '[')
            {
                Node array = Node.NewArray();
                AddNode(array);
                workingNode = array;
            }
            else if (ch == ']')
            {
                // Moves back up to the enclosing container through Parent.
                PreviousNode();
                currState = CommaState;
            }
            else if (ch == '{')
            {
                Node obj = Node.NewObject();
                AddNode(obj);
                workingNode = obj;
                parsingKey = parsingPair = true;
            }
            else if (ch == '}')
            {
                // A key read without a value, as in {"a":} or {"a"}, gets null before the object
                // closes.
                if (parsingPair && !parsingKey)
                    AddNode(Node.NewNull()); // when in an object value position and we hit a closing brace its ok to consider it null
                PreviousNode();
                currState = CommaState;
            }
        }

        /// <summary>
        /// Runs after a value. Any character other than a comma goes to DefaultState, so whitespace
        /// and closing brackets still work and no comma is required: [1 2] parses as [1,2].
        /// </summary>
        private static void CommaState()
        {
            if (ch == ',')
            {
                currState = DefaultState;
                parsingPair = parsingKey = workingNode?.IsObject == true;
            }
            else
            {
                DefaultState();
            }
        }

        /// <summary>
        /// The colon is optional; {"a" 1} parses the same as {"a":1}.
        /// </summary>
        private static void ColonState()
        {
            if (ch == ':')
            {
                currState = DefaultState;
            }
            else
            {
                DefaultState();
            }
        }

        /// <summary>
        /// In the literal states a wrong letter returns to DefaultState and is itself consumed, so
        /// "nux" adds nothing.
        /// </summary>
        private static void NullValueN()
        {
            if (ch == 'u' || ch == 'U')
            {
                currState = NullValueU;
            }
            else
            {
                currState = DefaultState;
            }
        }

        private static void NullValueU()
        {
            if (ch == 'l' || ch == 'L')
            {
                currState = NullValueL;
            }
            else
            {
                currState = DefaultState;
            }
        }

        private static void NullValueL()
        {
            if (ch == 'l' || ch == 'L')
            {
                AddNode(Node.NewNull());
                currState = CommaState;
            }
            else
            {
                currState = DefaultState;
            }
        }

        private static void TrueValueT()
        {
            if (ch == 'r' || ch == 'R')
            {
                currState = TrueValueR;
            }
            else
            {
                currState = DefaultState;
            }
        }

        private static void TrueValueR()
        {
            if (ch == 'u' || ch == 'U')
            {
                currState = TrueValueU;
            }
            else
            {
                currState = DefaultState;
            }
        }

        private static void TrueValueU()
        {
            if (ch == 'e' || ch == 'E')
            {
                // The last expected letter completes the literal and adds its node; CommaState
                // then waits for a separator.
                AddNode(Node.NewBool(true));
                currState = CommaState;
            }
            else
            {
                currState = DefaultState;
            }
        }

        private static void FalseValueF()
        {
            if (ch == 'a' || ch == 'A')
            {
                currState = FalseValueA;
            }
            else
            {
                currState = DefaultState;
            }
        }

        private static void FalseValueA()
        {
            if (ch == 'l' || ch == 'L')
            {
                currState = FalseValueL;
            }
            else
            {
                currState = DefaultState;
            }
        }

        private static void FalseValueL()
        {
            if (ch == 's' || ch == 'S')
            {
                currState = FalseValueS;
            }
            else
            {
                currState = DefaultState;
            }
        }

        private static void FalseValueS()
        {
            if (ch == 'e' || ch == 'E')
            {
                AddNode(Node.NewBool(false));
                currState = CommaState;
            }
            else
            {
                currState = DefaultState;
            }
        }

        // Int
        private static void IntegerState()
        {
            // Digits extend the integer part, while '.' or 'e' moves to the fraction or exponent
            // states.
            if (Char.IsDigit(ch))
            {
                builder.Append(ch);
            }
            else if (ch == '.')
            {
                builder.Append(ch);
                currState = DecimalState;
            }
            else if (ch == 'e' || ch == 'E')
            {
                builder.Append(ch);
                currState = ExponentSignState;
            }
            else
            {
                // Any other character ends the number; MakeNumber then also handles that
                // character.
                MakeNumber();
            }
        }

        // it has a . so its a decimal number
        private static void DecimalState()
        {
            if (Char.IsDigit(ch))
            {
                builder.Append(ch);
            }
            else if (ch == 'e' || ch == 'E')
            {
                builder.Append(ch);
                currState = ExponentSignState;
            }
            else
            {
                MakeNumber();
            }
        }

        // it has an E so it's an exponent
        private static void ExponentSignState()
        {
            // The first character after e may be a sign or a digit; after that only digits follow.
            if (Char.IsDigit(ch) || ch == '-' || ch == '+')
            {
                builder.Append(ch);
                currState = ExponentState;
            }
            else
            {
                MakeNumber();
            }
        }

        private static void ExponentState()
        {
            if (Char.IsDigit(ch))
            {
                builder.Append(ch);
            }
            else
            {
                MakeNumber();
            }
        }

        // attempts to make a number from this point then returns to CommaState
        private static void MakeNumber()
        {
            // NumberStyles.Float accepts the sign, fraction and exponent gathered here, e.g.
            // "1.5e3" gives 1500; a failed parse, such as "-" alone, leaves num at 0.
            decimal.TryParse(builder.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out decimal num);
            AddNode(Node.NewNumber(num));
            builder.Clear();
            currState = CommaState;
            // The character that ended the number is handled again in CommaState, so a ',' or ']'
            // right after a number is not lost.
            currState(); // calls the new state with the current character
        }

        // string
        private static void StringState()
        {
            // The closing quote ends either a key, which is kept in pairKey until a value arrives,
            // or a string value, which is added right away.
            if (ch == '"')
            {
                if (parsingKey)
                {
                    pairKey = builder.ToString();
                    parsingKey = false;
                    currState = ColonState;
                }
                else
                {
                    AddNode(Node.NewString(builder.ToString()));
                    currState = CommaState;
                }
                builder.Clear();
            }
            else if (ch == '\\')
            {
                currState = StringEscapeState;
            }
            else
            {
                builder.Append(ch);
            }
        }

        // a \ was encountered
        private static void StringEscapeState()
        {
            switch (ch)
            {
                // Standard JSON escapes map back to their characters.
                case '"': builder.Append('"'); currState = StringState; break;
                case '\\': builder.Append('\\'); currState = StringState; break;
                case '/': builder.Append('/'); currState = StringState; break;
                case 'b': builder.Append('\b'); currState = StringState; break;
                case 'f': builder.Append('\f'); currState = StringState; break;
                case 'n': builder.Append('\n'); currState = StringState; break;
                case 'r': builder.Append('\r'); currState = StringState; break;
                case 't': builder.Append('\t'); currState = StringState; break;
                case 'u': currState = StringHexState1; break;
                default:
                    // An unknown escape keeps both characters, e.g. \q stays as \q.
                    builder.Append($"\\{ch}");
                    currState = StringState;
                    break;
            }
        }

        private static bool IsHexDigit(char ch)
        {
            return (Char.IsDigit(ch) ||
                ch == 'a' || ch == 'b' || ch == 'c' || ch == 'd' || ch == 'e' || ch == 'f' ||
                ch == 'A' || ch == 'B' || ch == 'C' || ch == 'D' || ch == 'E' || ch == 'F');
        }

        private static void StringHexState1()
        {
            // Clears leftover digits from an earlier escape before this one starts.
            unicodeSeq[0] = unicodeSeq[1] = unicodeSeq[2] = unicodeSeq[3] = '\0';
            if (IsHexDigit(ch))
            {
                unicodeSeq[3] = ch;
                currState = StringHexState2;
            }
            else
            {
                builder.Append(ch);
                currState = StringState;
            }
        }
        private static void StringHexState2()
        {
            if (IsHexDigit(ch))
            {
                unicodeSeq[2] = unicodeSeq[3];
                unicodeSeq[3] = ch;
                currState = StringHexState3;
            }
            else
            {
                builder.Append(UnicodeSequenceToString());
                builder.Append(ch);
                currState = StringState;
            }
        }
        private static void StringHexState3()
        {
            if (IsHexDigit(ch))
            {
                unicodeSeq[1] = unicodeSeq[2];
                unicodeSeq[2] = unicodeSeq[3];
                unicodeSeq[3] = ch;
                currState = StringHexState4;
            }
            else
            {
                builder.Append(UnicodeSequenceToString());
                builder.Append(ch);
                currState = StringState;
            }
        }

        private static void StringHexState4()
        {
            if (IsHexDigit(ch))
            {
                unicodeSeq[0] = unicodeSeq[1];
                unicodeSeq[1] = unicodeSeq[2];
                unicodeSeq[2] = unicodeSeq[3];
                unicodeSeq[3] = ch;
                builder.Append(UnicodeSequenceToString());
                currState = StringState;
            }
            else
            {
                builder.Append(UnicodeSequenceToString());
                builder.Append(ch);
                currState = StringState;
            }
        }

        private static string UnicodeSequenceToString()
        {
            // The four digits are read as base 16 and turned into one UTF-16 character.
            return new String((char)Convert.ToInt16(new string(unicodeSeq), 16), 1);
        }

        /// <summary>
        /// In a pair the value is stored under pairKey and pair mode ends, so a second value before
        /// the next comma goes through Add, which objects ignore: {"a":1 2} parses as {"a":1}.
        /// </summary>
        private static void AddNode(Node node)
        {
            if (workingNode != null)
            {
                if (parsingPair)
                {
                    workingNode.Set(pairKey, node);
                    pairKey = "";
                    parsingPair = false;
                }
                else
                {
                    workingNode.Add(node);
                }
            }
        }

        /// <summary>
        /// Depends on the Parent links that Add and Set put on each container.
        /// </summary>
        private static void PreviousNode()
        {
            if(workingNode != null)
            {
                workingNode = workingNode.Parent;
            }
        }

    }
}
