/*
 * InsertLink appends styled text and records its character range in links. OnMouseClick maps the
 * click point to a character index and looks that index up among the recorded ranges. Setting Text
 * empties the list, because the stored offsets would no longer match the new content.
 */
namespace PDTWrapper
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    // A RichTextBox that shows inserted text as links; a click on one raises LinkClicked with "text#hyperlink"
    public class RichTextBoxEx : RichTextBox
    {
        private class LinkRange
        {
            public int start;
            public int length;
            public string linkText;
        }

        private List<LinkRange> links = new List<LinkRange>();

        public override string Text
        {
            get { return base.Text; }
            set
            {
                links.Clear();
                base.Text = value;
            }
        }

        public void InsertLink(string text, string hyperlink)
        {
            int start = this.TextLength;
            this.AppendText(text);
            this.Select(start, text.Length);
            this.SelectionColor = Color.Blue;
            this.SelectionFont = new Font(this.Font, FontStyle.Underline);
            // Moving the caret to the end and resetting the color and font stops text appended
            // later from taking on the link style.
            this.Select(this.TextLength, 0);
            this.SelectionColor = this.ForeColor;
            this.SelectionFont = this.Font;
            links.Add(new LinkRange { start = start, length = text.Length, linkText = text + "#" + hyperlink });
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            int index = this.GetCharIndexFromPosition(e.Location);
            // The range is half-open. For a link that starts at 5 with length 4, indices 5 to 8
            // match and 9 does not.
            LinkRange link = links.Find(x => index >= x.start && index < x.start + x.length);
            if (link != null)
            {
                OnLinkClicked(new LinkClickedEventArgs(link.linkText));
            }
        }
    }
}
