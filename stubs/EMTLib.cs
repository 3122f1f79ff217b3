// Stand-in for the maker's EMT engine (EMTLib), which finds duplicate and redundant mails and is
// not to be had here. It keeps, in memory, the mails given to getInclude since the last
// resetReserved and compares each new mail's body text with theirs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace EMTLib
{
    public class CEnvelope
    {
        public string from;
        public string to;
        public string subject;
        public string mso;
        public string strSent;
    }

    public class CCEMClass
    {
        public CEnvelope Envelope { get; } = new CEnvelope();
        public int attachmentCount;
        public string imageInfor;
    }

    public class CEMTApiClass
    {
        /// <summary>1: a duplicate must have the same sender.</summary>
        public int bcmpFrom;
        /// <summary>1: a duplicate must have the same Envelope.to.</summary>
        public int bcmpTo;
        /// <summary>How many leading words of each body are left out of the comparison.</summary>
        public int IgnoreFrontWordSize;

        private readonly List<KeptMail> reserved = new List<KeptMail>();
        private string nameEmail;

        private class KeptMail
        {
            public CCEMClass Mail;
            public string Sender;
            public string Text;
        }

        /// <summary>Nothing to load: the stand-in has no data files.</summary>
        public void initResouce()
        {
        }

        /// <summary>Nothing to open: the stand-in keeps its mails in memory.</summary>
        public void Open(string folder)
        {
        }

        public void resetReserved()
        {
            reserved.Clear();
        }

        /// <summary>The sender of the next mail given to getInclude, in place of Envelope.from.</summary>
        public void SetNameEmail(string name, string id, string email)
        {
            nameEmail = string.IsNullOrEmpty(email) ? name : email;
        }

        /// <summary>
        /// 0 when the new mail is a duplicate (df 1) or is redundant (df 0) to a kept mail; -1 when
        /// a kept mail is redundant to the new one; 1 when neither. mso is the kept mail's EntryID.
        /// </summary>
        public int getInclude(CCEMClass env, string htmlBody, out string mso, out int df, out int extraResult)
        {
            KeptMail mail = new KeptMail { Mail = env, Sender = (nameEmail ?? env.Envelope.from ?? "").ToLower(), Text = BodyText(htmlBody) };
            nameEmail = null;
            mso = "";
            df = 0;
            extraResult = 0;

            foreach (KeptMail kept in reserved)
            {
                if (kept.Text == mail.Text)
                {
                    if (IsSameMail(kept, mail))
                    {
                        mso = kept.Mail.Envelope.mso;
                        df = 1;
                        return 0;
                    }
                }
                else if (Contains(kept.Text, mail.Text))
                {
                    mso = kept.Mail.Envelope.mso;
                    return 0;
                }
                else if (Contains(mail.Text, kept.Text))
                {
                    mso = kept.Mail.Envelope.mso;
                    reserved.Remove(kept);
                    reserved.Add(mail);
                    return -1;
                }
            }

            reserved.Add(mail);
            return 1;
        }

        private bool IsSameMail(KeptMail kept, KeptMail mail)
        {
            return kept.Mail.Envelope.subject == mail.Mail.Envelope.subject
                && kept.Mail.attachmentCount == mail.Mail.attachmentCount
                && kept.Mail.imageInfor == mail.Mail.imageInfor
                && (bcmpFrom != 1 || kept.Sender == mail.Sender)
                && (bcmpTo != 1 || kept.Mail.Envelope.to == mail.Mail.Envelope.to);
        }

        /// <summary>Whether the words of part stand whole, in order, inside text; an empty part never does.</summary>
        private static bool Contains(string text, string part)
        {
            return part != "" && (" " + text + " ").Contains(" " + part + " ");
        }

        /// <summary>The body's words with tags and entities removed, less the first IgnoreFrontWordSize.</summary>
        private string BodyText(string htmlBody)
        {
            string text = Regex.Replace(htmlBody ?? "", @"<(script|style)\b.*?</\1\s*>", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            text = WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", " "));
            string[] words = text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            return string.Join(" ", words.Skip(IgnoreFrontWordSize));
        }
    }
}
