/*
 * Keeps a queue of link items, shows them in a DataGridView, starts them from a background loop,
 * saves the queue and settings as XML files, and logs in to a file host to get a session cookie.
 * Items enter link_col through parse_text or load_queue. Each item's event is forwarded through
 * li_item_event_occur to the manager's own item_event_occur. updown_thread wakes every second and
 * starts waiting items, keeping each kind within its limit from param. print_link_col rebuilds the
 * grid for one flag value, and refresh_link_col_print then updates those rows in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Text.RegularExpressions;
using System.Collections.Specialized;
using System.Security;
using System.Xml;

namespace sb_manager
{
    public class manager
    {
        /// <summary>
        /// Settings as strings keyed by name. init_params sets defaults, load_params overwrites
        /// them from config.xml, and save_params writes every key back. updown_thread parses the
        /// limits again on every pass.
        /// </summary>
        public NameValueCollection param = new NameValueCollection();
        DataGridView listv;
        /// <summary>
        /// Shared between the UI thread and updown_thread, and locked in parse_text and
        /// updown_thread. Grid column 6 stores positions in this list, so removing or reordering
        /// items makes existing rows point at the wrong items.
        /// </summary>
        public List<link_item> link_col = new List<link_item>();
        /// <summary>
        /// Set by extract_cookie during log_in and passed to every item that updown_thread starts.
        /// It is reset to empty when login fails.
        /// </summary>
        public string cookie = "";
        Thread up_thr;
        public bool premium;

        /// <summary>
        /// Negative rows are ignored. The grid grows by only one row, so row must be at most
        /// RowCount for the write to land.
        /// </summary>
        void ins_row_val(int row, int col, object val)
        {
            if (row < 0) return;
            
            if (row >= listv.RowCount) listv.RowCount++;
            listv[col, row].Value = val;
        }
        void clear_listv()
        {
            listv.RowCount = 0;
        }
        /// <summary>
        /// Updates the rows already built by print_link_col without rebuilding them. It finds each
        /// row's item through the link_col index stored in column 6.
        /// </summary>
        public void refresh_link_col_print(int flag)
        {
            for (int i = 0; i < listv.RowCount; ++i)
            {
                int indx = (int)listv[6,i].Value;
                
                // A negative index means the row is not tied to any item.
                if (indx < 0) continue;

                link_item li = link_col[indx];
                listv[1, i].Value = li.status;    // status
                // Uses integer percent and is skipped when size is 0, so it never divides by zero.
                // For example, cur_pos 512 of size 2048 gives "25 %".
                if (li.size > 0) listv[2, i].Value = ((li.cur_pos * 100) / li.size) + " %";

                listv[4, i].Value = li.down_link;
                listv[5, i].Value = li.del_link;
                listv[4, i].Style.ForeColor = System.Drawing.Color.Blue;
                listv[5, i].Style = listv[4, i].Style;
                
                // Estimate speed
                long speed = li.cur_pos - li.last_pos;

                long bytes_left = li.size - li.cur_pos;
                long est; // seconds to finish
                long mins, sec;
                // With no progress since the last refresh, it shows 00:00 instead of dividing by
                // zero.
                if (speed == 0)
                {
                    mins=sec =0;
                }
                else
                {
                    // For example, 3,072,000 bytes left at 10,240 per refresh gives est = 300,
                    // which is shown as 05:00.
                    est = bytes_left / speed;
                    mins = est / 60;
                    sec = est % 60;
                }
                // Integer division means a speed under 1024 bytes shows as 0 KB.
                listv[3, i].Value = (speed / 1024) + " KB\\s [" + String.Format("{0:00}:{1:00}", mins, sec) + " remain]";
                li.set_last_pos(li.cur_pos);
                
            }
        }
        /// <summary>
        /// Clears the grid and adds only the items whose flag equals the argument. Every other item
        /// gets lst_indx -1, so each item's lst_indx matches its row in the current view.
        /// </summary>
        public void print_link_col(int flag)
        {
                listv.RowCount = 0;
                for (int i = 0; i < link_col.Count; ++i)
                {
                    link_item li = link_col[i];
                    if (link_col[i].flag == flag)
                    {
                        li.lst_indx = listv.RowCount++;
                        listv[0, li.lst_indx].Value = li.url;    // url col
                        listv[1, li.lst_indx].Value = li.status;    // status
                        if (li.size > 0) listv[2, li.lst_indx].Value = ((li.cur_pos * 100) / li.size) + " %";
                        // Column 6 links the row back to its position in link_col, and
                        // refresh_link_col_print reads it from there.
                        listv[6, li.lst_indx].Value = i;            // index in the queue col
                        listv[4, li.lst_indx].Value = li.down_link;
                        listv[5, li.lst_indx].Value = li.del_link;
                        listv[4, li.lst_indx].Style.ForeColor = System.Drawing.Color.Blue;
                        listv[5, li.lst_indx].Style = listv[4, li.lst_indx].Style;
                    }
                    else
                    {
                        li.lst_indx = -1;
                    }
                }
        }

        public void start_threads()
        {
            up_thr = new Thread(updown_thread);
            up_thr.Start();
        }
        /// <summary>
        /// Abort ends the endless loop, and Join waits until the thread has really stopped.
        /// start_threads must have run first, or up_thr is null.
        /// </summary>
        public void stop_threads()
        {
            up_thr.Abort();
            up_thr.Join();
        }
        /// <summary>
        /// Never returns on its own; it only ends when stop_threads aborts it.
        /// </summary>
        public void updown_thread()
        {
            while (true)
            {
                // Read on every pass, so changed limits apply within a second. A missing key
                // converts to 0, which means nothing of that kind is started.
                int max_downs = Convert.ToInt32(param["max_down"]);
                int max_ups = Convert.ToInt32(param["max_ups"]);

                // The lock covers both passes, so the counting and the starting see the same list.
                lock (link_col)     // parse_text adds to it on the UI thread
                if (link_col.Count > 0)
                {
                    int num_downs, num_ups;
                    num_downs = num_ups = 0;

                    // Start waiting
                    int i = 0;
                    for (; i < link_col.Count; ++i)
                    {
                        // Any nonzero state counts against the limit. Flag 1 counts as an upload
                        // and flag 0 as a download.
                        if (link_col[i].state != 0)     // already running
                        {
                            num_ups += (link_col[i].flag == 1 ? 1 : 0);
                            num_downs += (link_col[i].flag == 0 ? 1 : 0);
                        }
                    }

                    i = 0;
                    for (; i < link_col.Count; ++i)
                    {
                        // For example, with max_down 4, two running downloads and three waiting,
                        // the first two waiting items start and the third waits for a later pass.
                        if (link_col[i].state == 0)
                        {
                            if (num_downs < max_downs && link_col[i].flag == 0)
                            {
                                link_col[i].start(cookie, param["down_path"]);
                                num_downs++;
                            }
                            if (num_ups < max_ups && link_col[i].flag == 1)
                            {
                                num_ups++;
                                link_col[i].start(cookie, param["down_path"]);
                            }
                        }
                    }
                }
                // Sleeps outside the lock, so parse_text can add items in the meantime.
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Builds the XML by hand. Text fields are escaped, while numbers and the bool are written
        /// as they are. The element names match the cases in load_queue.
        /// </summary>
        public void save_queue(string pth)
        {
            StringBuilder str = new StringBuilder();
            str.Append("<queue>\n");
            
            foreach (link_item li in link_col)
            {
                str.Append("\t<item>\n");
                str.Append("\t\t<url>" + SecurityElement.Escape(li.url) + "</url>\n");
                str.Append("\t\t<status>" + SecurityElement.Escape(li.status) + "</status>\n");
                str.Append("\t\t<state>" + li.state + "</state>\n");
                str.Append("\t\t<flag>" + li.flag + "</flag>\n");
                str.Append("\t\t<size>" + li.size + "</size>\n");
                str.Append("\t\t<pos>" + li.cur_pos + "</pos>\n");
                str.Append("\t\t<updown>" + li.updown + "</updown>\n");
                str.Append("\t\t<downlink>" + SecurityElement.Escape(li.down_link) + "</downlink>\n");
                str.Append("\t\t<dellink>" + SecurityElement.Escape(li.del_link) + "</dellink>\n");
                str.Append("\t</item>\n");
            }
            str.Append("</queue>");
            
            File.WriteAllText(pth, str.ToString());
        }

        /// <summary>
        /// Does nothing if the file is missing. Otherwise it clears link_col and rebuilds it from
        /// the file.
        /// </summary>
        public void load_queue(string pth)
        {
            if (File.Exists(pth) == false)
                return;

            string val_name = "";
            bool br = true;
            XmlTextReader reader = new XmlTextReader(pth);
            reader.DtdProcessing = DtdProcessing.Ignore;
            // Collects fields until the closing item tag, which adds it to link_col and starts a
            // new one.
            link_item li = new link_item();
            link_col.Clear();

            while (br)
            {
                try
                {
                    // Read returns false at the end of the document, which ends the loop.
                    br = reader.Read();
                }
                catch (Exception e) 
                {
                    if (e.Message != "")
                        MessageBox.Show("Incorrect QUEUE file", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else
                        throw;
                }
                
                switch (reader.NodeType)
                {
                    // val_name holds the most recent start tag, so the text inside url sets
                    // li.url. Text under any other tag name is ignored.
                    case XmlNodeType.Text:
                        switch (val_name)
                        {
                                case "url": li.url = reader.Value;
                          		break;
                                case "status": li.status = reader.Value;
                          		break;
                                case "downlink": li.down_link = reader.Value;
                          		break;
                                case "dellink": li.del_link = reader.Value;
                          		break;
                                case "state": li.state = Convert.ToInt32(reader.Value);
                          		break;
                                case "flag": li.flag = Convert.ToInt32(reader.Value);
                          		break; 
                                case "size": li.size = Convert.ToInt64(reader.Value);
                          		break;
                                case "pos": li.cur_pos = Convert.ToInt64(reader.Value);
                          		break;
                                case "updown": li.updown = Convert.ToBoolean(reader.Value);
                          		break;
                        }
                        break;

                    case XmlNodeType.Element:
                        val_name = reader.Name.ToLower();
                        break;
                    
                    case XmlNodeType.EndElement:
                        if (reader.Name == "item")
                        {
                            // Loaded items are wired to the same forwarding handler that
                            // parse_text attaches.
                            li.item_event_occur += new link_item.item_event(li_item_event_occur);
                            link_col.Add(li);
                            li = new link_item();
                        }
                        break;

                    case XmlNodeType.Attribute:
                        break;

                }
            }
            reader.Close();
        }

        /// <summary>
        /// Defaults are set first, so config.xml only needs the keys it overrides. The queue is
        /// loaded from a relative path in the working directory.
        /// </summary>
        void init_params()
        {
            param["down_path"] = Application.StartupPath;
            param["usr"] = "";
            param["psw"] = "";
            param["max_down"] = "4";
            param["max_ups"] = "1";
            load_params();
            load_queue("queue.xml");
        }
        public void save_params()
        {
            StringBuilder str = new StringBuilder();
            str.Append("<options>\n");
            
            foreach (string key in param.Keys)
            {
                // Each key becomes the element name without escaping, and only the value is
                // escaped.
                str.Append("\t<" + key + ">" + SecurityElement.Escape(param.Get(key)) + "</" + key + ">\n");
            }
            str.Append("</options>");
            
            File.WriteAllText("config.xml", str.ToString());
        }
        /// <summary>
        /// Stores the text of each leaf element under its lowercased tag name. The root options
        /// element has no text of its own, so it adds no key.
        /// </summary>
        public void load_params()
        {
            if(File.Exists("config.xml")==false)
                return;

            string val_name = "";
            bool br=true;
            XmlTextReader reader = new XmlTextReader("config.xml");
            reader.DtdProcessing = DtdProcessing.Ignore;

            while (br)
            {
                try
                {
                    br = reader.Read();
                }
                catch (Exception e) 
                {
                    if (e.Message != "")
                        MessageBox.Show("Incorrect configuration file", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else
                        throw;
                }

                switch (reader.NodeType)
                {
                    case XmlNodeType.Text:
                        param[val_name] = reader.Value;
                        break;

                    case XmlNodeType.Element:
                        val_name = reader.Name.ToLower();
                        break;
                }
            }
            reader.Close();
        }

        /// <summary>
        /// The manager raises this again for each item event, so callers need only one
        /// subscription.
        /// </summary>
        public delegate void item_event(LINK_ITEM_EVENT ev, link_item li, bool result);
        public event item_event item_event_occur;

        /// <summary>
        /// Loads settings and the queue, then logs in. log_in also saves the credentials into
        /// param.
        /// </summary>
        public manager(string usr, string pwd, DataGridView lv)
        {
            listv = lv;
            init_params();
            log_in(usr,pwd);
        }
        public manager(DataGridView lv)
        {
            listv = lv;
            init_params();
        }
        /// <summary>
        /// Runs when the object is garbage collected and writes both config.xml and queue.xml.
        /// </summary>
        ~manager()
        {
            save_params();
            save_queue("queue.xml");
        }

        /// <summary>
        /// Each string becomes one item. updown true gives flag 1, and state 0 lets updown_thread
        /// pick the item up on its next pass.
        /// </summary>
        public void parse_text(string[] text, bool updown)
        {
            link_item li;

            foreach (string url in text)
            {
                li = new link_item();
                li.item_event_occur += new link_item.item_event(li_item_event_occur);
                li.flag = Convert.ToInt32(updown);
                li.updown = updown;
                li.url = url;
                li.status = "waiting...";
                li.lst_indx = -1;
                li.state = 0;
                lock (link_col) link_col.Add(li);
            }
        }
        public void parse_text(string text, bool updown)
        {
            link_item li;
            // The text gets "\r\n" appended, so the last line also matches. Each match is one line
            // plus the \r that follows it: "a.txt\r\nb.txt" yields "a.txt\r" and "b.txt\r".
            MatchCollection matches = Regex.Matches(text + "\r\n", "(.*)..", RegexOptions.IgnoreCase);

            foreach (Match match in matches)
            {
                li = new link_item();
                li.item_event_occur += new link_item.item_event(li_item_event_occur);
                li.flag = Convert.ToInt32(updown);
                li.updown = updown;
                li.url = match.Groups[0].ToString();
                // Removes the trailing \r caught by the pattern's second dot.
                li.url = li.url.Substring(0, li.url.Length - 1);
                li.status = "waiting...";
                li.lst_indx = -1;
                li.state = 0;
                lock (link_col) link_col.Add(li);
            }
        }

        void li_item_event_occur(LINK_ITEM_EVENT ev, link_item li, bool result)
        {
            // Checks for null first, because raising the event with no subscriber would throw.
            if (item_event_occur != null)
            {
                item_event_occur(ev,li,result);
            }
        }
        
        /// <summary>
        /// Joins the response cookies as name=value; pairs, skipping the autologin cookie, and then
        /// appends the fixed upload-mode pair. If the logged-in cookie has the value "0", it clears
        /// cook and returns false.
        /// </summary>
        public bool extract_cookie(HttpWebResponse hwrsp, ref string cook)
        {
            cook = "";
            for (int i = 0; i < hwrsp.Cookies.Count; ++i)
            {
                if (hwrsp.Cookies[i].Name != "yab_autologin")
                {
                    cook += hwrsp.Cookies[i].Name + "=" + hwrsp.Cookies[i].Value + ";";
                    if (hwrsp.Cookies[i].Name == "yab_logined" &&
                        hwrsp.Cookies[i].Value == "0")  // BAD USER OR PASSWORD
                    {
                        cook = "";
                        return false;
                    } 
                }
            }
            cook += "yab_uploadmode=1";
            return true;            
        }

        /// <summary>
        /// Logs in again with the credentials already stored in param.
        /// </summary>
        public bool log_in()
        {
            return log_in(param["usr"], param["psw"]);
        }

        /// <summary>
        /// Shows a progress form, posts the credentials, and reads the session cookie from the
        /// reply. It then loads the site's main page to decide whether the account is premium. It
        /// returns true only on that path.
        /// </summary>
        public bool log_in(string usr, string pwd)
        {
            Form6 fform = new Form6();
            HttpWebResponse hwrsp = null;

            try
            {
                fform.Show();

                // Stored before the request, so they are kept even if the login fails.
                param["usr"] = usr;
                param["psw"] = pwd;
                
                CookieContainer cachedCookies = new CookieContainer();
                ASCIIEncoding ascii = new ASCIIEncoding();

                fform.label1.Text = "Log in...";
                fform.Refresh();
                
                // Both values are URL-escaped, and null becomes an empty string.
                byte[] postBytes = ascii.GetBytes("act=login&user=" + Uri.EscapeDataString(usr ?? "") + "&pass=" + Uri.EscapeDataString(pwd ?? "") + "&login=Log");  
                
                HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create("http://www.filehost.example/login.php");
                
                req.CookieContainer = cachedCookies;
                req.Method = "POST";
                // Redirects are off so the login reply's own cookies are read directly.
                req.AllowAutoRedirect = false;
                req.ContentType = "application/x-www-form-urlencoded";
                req.ContentLength = postBytes.Length;
                Stream stOut = req.GetRequestStream();
                stOut.Write(postBytes, 0, postBytes.Length);
                stOut.Close();
                
                hwrsp = (HttpWebResponse)req.GetResponse();            
                hwrsp.Close();
                                
                // Writes straight into the cookie field through ref, so later requests and item
                // starts use the new session.
                if (extract_cookie(hwrsp, ref cookie))
                {
                    fform.label1.Text = "Log in -- Succesfully";
                    fform.Refresh();
                    Thread.Sleep(500);
                    fform.label1.Text = "Checking Account...";
                    fform.Refresh();

                    // Determinate account type
                    string cnt = HTTP_MAN.GetUrlContent("http://filehost.example", null, ref cookie,true);

                    // A page containing this free-quota text means a free account. Any other page,
                    // including one where the text sits at index 0, is treated as premium.
                    if (cnt.IndexOf("max 300.00 MB") > 0)
                    {
                        premium = false;
                        fform.label1.Text = "USING Free Account...";
                        fform.Refresh();
                    }
                    else
                    {
                        premium = true;
                        fform.label1.Text = "Using Premium/Days Account...";
                        fform.Refresh();
                    }

                    Thread.Sleep(500);
                    fform.Close();
                    return true;
                }
                else
                {
                    fform.label1.Text = "Log in -- FAIL";
                    fform.Refresh();
                    cookie = "";
                    fform.Close();
                }
            }
            catch (Exception)
            {
                // Any network or parsing error clears the cookie, shows a message and falls
                // through to return false.
                fform.label1.Text = "Log in -- FAIL";
                fform.Refresh();
                cookie = "";
                if (hwrsp != null)
                    hwrsp.Close();
                MessageBox.Show("LOG ON FAIL\n -no connection\n -internal error ocurred", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                fform.Close();
            }
            return false;
        }

    }
}
