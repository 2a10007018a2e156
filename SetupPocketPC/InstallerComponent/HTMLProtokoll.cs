/*
 * A string writer that collects log fragments as an HTML body and, when a browser is attached,
 * pushes the whole page into it on every Flush.
 */
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace InstallerComponent
{
    class HTMLProtokoll: StringWriter
    {
        private StringBuilder _pre;
        private StringBuilder _post;
        private WebBrowser _output;

        public HTMLProtokoll(WebBrowser output)
        {
            this._output = output;
            this._pre = new StringBuilder();
            _pre.Append("<html><body>");

            this._post = new StringBuilder();
            _post.Append("</body></html>");
        }

        public void Clear()
        {
            // Empties the text and flushes, so an attached browser shows an empty page.
            this.GetStringBuilder().Length = 0;
            Flush();
        }

         public override void Flush()
        {
            base.Flush();
            if (_output != null)
            {
                _output.DocumentText = DocumentText;   
            }
        }

        public new string DocumentText
        {
            get
            {
                // The page is built fresh on each read by wrapping the collected text in the fixed
                // html and body tags.
                base.Flush();
                StringWriter writer = new StringWriter();
                writer.Write(_pre.ToString());
                writer.Write(this.ToString());
                writer.Write(_post.ToString());
                return writer.ToString();
            }
        }

        public WebBrowser Output
        {
            get
            {
                return this._output;
            }
            set
            {
                // Assigning the same browser again does nothing; a new one receives the current
                // page at once.
                if (this._output == value)
                {
                    return;
                }
                this._output = value;
                Flush();
            }
        }


    }

}
