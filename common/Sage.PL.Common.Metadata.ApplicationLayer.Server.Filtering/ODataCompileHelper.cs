/*
 * Parses OData filter text by recursive descent. Tokenize splits it into words, quoted literals
 * and punctuation, and then ParseOr, ParseAnd, ParseUnary and ParsePrimary each handle one
 * precedence level, all advancing one shared position in the token list. Literals, properties,
 * functions and parentheses bind tightest, then a single comparison, then not, then and, with or
 * loosest. Malformed input ends in a FormatException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Sage.PL.Common.Metadata.ApplicationLayer.Server.Filtering
{
    /// <summary>
    /// Compiles an OData filter ("IsActive eq true and (Type eq 'A' or not (Count gt 5))") into
    /// a tree of <see cref="ODataNode"/>.
    /// </summary>
    public static class ODataCompileHelper
    {
        /// <summary>
        /// Matched after lower-casing, so "GT" and "gt" both work and the node stores the
        /// lower-case form.
        /// </summary>
        private static readonly HashSet<string> Comparisons = new HashSet<string> { "eq", "ne", "gt", "ge", "lt", "le" };

        public static ODataNode Compile(string filter)
        {
            var tokens = Tokenize(filter);
            var position = 0;
            var node = ParseOr(tokens, ref position);
            // Leftover tokens mean the text did not parse as one expression, as in "A eq B eq C",
            // where the second eq is never consumed.
            if (position != tokens.Count)
            {
                throw new FormatException($"Niepoprawne wyrażenie filtra: '{filter}'");
            }
            return node;
        }

        private static ODataNode ParseOr(List<string> tokens, ref int position)
        {
            var left = ParseAnd(tokens, ref position);
            while (Is(tokens, position, "or"))
            {
                position++;
                left = new OperatorExpression("or", left, ParseAnd(tokens, ref position));
            }
            return left;
        }

        private static ODataNode ParseAnd(List<string> tokens, ref int position)
        {
            var left = ParseUnary(tokens, ref position);
            while (Is(tokens, position, "and"))
            {
                position++;
                left = new OperatorExpression("and", left, ParseUnary(tokens, ref position));
            }
            return left;
        }

        private static ODataNode ParseUnary(List<string> tokens, ref int position)
        {
            if (Is(tokens, position, "not"))
            {
                position++;
                // Recursing into ParseUnary makes "not A eq B" negate the whole comparison.
                return new OperatorExpression("not", ParseUnary(tokens, ref position));
            }
            var left = ParsePrimary(tokens, ref position);
            // The comparison is optional, so a bare property or function can stand as a condition,
            // which Evaluate later turns into a bool.
            if (position < tokens.Count && Comparisons.Contains(tokens[position].ToLowerInvariant()))
            {
                var op = tokens[position++].ToLowerInvariant();
                return new OperatorExpression(op, left, ParsePrimary(tokens, ref position));
            }
            return left;
        }

        private static ODataNode ParsePrimary(List<string> tokens, ref int position)
        {
            // Reached on empty input or after a trailing operator, so an empty filter throws here.
            if (position >= tokens.Count)
            {
                throw new FormatException("Niepełne wyrażenie filtra");
            }
            var token = tokens[position++];
            if (token == "(")
            {
                var inner = ParseOr(tokens, ref position);
                Expect(tokens, ref position, ")");
                return inner;
            }
            if (token.StartsWith("'"))
            {
                // Strips the quotes kept by Tokenize and collapses doubled quotes: the token
                // 'O''Brien' gives O'Brien.
                return new ConstantExpression(token.Substring(1, token.Length - 2).Replace("''", "'"));
            }
            // Keywords are checked, in any case, before numbers and properties, so a property
            // cannot be named true, false or null.
            switch (token.ToLowerInvariant())
            {
                case "true": return new ConstantExpression(true);
                case "false": return new ConstantExpression(false);
                case "null": return new ConstantExpression(null);
            }
            // A numeric suffix is dropped and the number is always a decimal: "5m" gives 5, and
            // "-2.5d" gives -2.5.
            if (decimal.TryParse(token.TrimEnd('m', 'M', 'd', 'D', 'L'), NumberStyles.Number, CultureInfo.InvariantCulture, out var number))
            {
                return new ConstantExpression(number);
            }
            // A word followed by "(" is a function call; each argument is a full expression, and a
            // comma between arguments is skipped when present.
            if (Is(tokens, position, "("))
            {
                position++;
                var arguments = new List<ODataNode>();
                // Without a closing parenthesis, the loop runs into the end of the tokens, where
                // ParsePrimary throws.
                while (!Is(tokens, position, ")"))
                {
                    arguments.Add(ParseOr(tokens, ref position));
                    if (Is(tokens, position, ","))
                    {
                        position++;
                    }
                }
                // Skips the closing parenthesis; "f()" gives a call with no arguments.
                position++;
                return new FunctionExpression(token, arguments);
            }
            // Any other word, such as IsActive, is left for the value provider to read.
            return new PropertyExpression(token);
        }

        private static bool Is(List<string> tokens, int position, string text)
        {
            return position < tokens.Count && string.Equals(tokens[position], text, StringComparison.OrdinalIgnoreCase);
        }

        private static void Expect(List<string> tokens, ref int position, string text)
        {
            if (!Is(tokens, position, text))
            {
                throw new FormatException($"Oczekiwano '{text}' w wyrażeniu filtra");
            }
            position++;
        }

        /// <summary>
        /// Yields "(", ")" and "," as single tokens, quoted literals with their quotes, and runs of
        /// other characters; whitespace only separates tokens.
        /// </summary>
        private static List<string> Tokenize(string text)
        {
            var tokens = new List<string>();
            var i = 0;
            while (i < text.Length)
            {
                var c = text[i];
                if (char.IsWhiteSpace(c))
                {
                    i++;
                }
                else if (c == '(' || c == ')' || c == ',')
                {
                    tokens.Add(c.ToString());
                    i++;
                }
                else if (c == '\'')
                {
                    var sb = new StringBuilder("'");
                    i++;
                    while (i < text.Length)
                    {
                        // A quote ends the literal unless another quote follows it, which makes an
                        // escaped quote.
                        if (text[i] == '\'' && (i + 1 >= text.Length || text[i + 1] != '\''))
                        {
                            break;
                        }
                        // Both quotes of a pair are kept, the second by the append below;
                        // ParsePrimary collapses them later.
                        if (text[i] == '\'')
                        {
                            sb.Append('\'');
                            i++;
                        }
                        sb.Append(text[i++]);
                    }
                    // Running out of text without a closing quote throws, including for "'abc''",
                    // whose final pair counts as an escaped quote.
                    if (i >= text.Length)
                    {
                        throw new FormatException("Niezamknięty tekst w wyrażeniu filtra");
                    }
                    tokens.Add(sb.Append('\'').ToString());
                    i++;
                }
                else
                {
                    var start = i;
                    // A quote also ends a word, so "abc'x'" splits into abc and a literal.
                    while (i < text.Length && !char.IsWhiteSpace(text[i]) && "(),'".IndexOf(text[i]) < 0)
                    {
                        i++;
                    }
                    tokens.Add(text.Substring(start, i - start));
                }
            }
            return tokens;
        }
    }
}
