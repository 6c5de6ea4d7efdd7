/*
 * Token kinds for HTML lexing: tag starts and ends, the equals sign, names, atoms, text, comments
 * and end of input.
 */
using System.Windows;
using System.Windows.Markup;
using HTMLConverter;

namespace HTMLConverter
{
    internal enum HtmlTokenType
    {
        OpeningTagStart,
        ClosingTagStart,
        TagEnd,
        EmptyTagEnd,
        EqualSign,
        Name,
        Atom,
        Text,
        Comment,
        EOF,
    }
}
