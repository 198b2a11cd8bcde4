/*
 * Runs one transfer against a file-hosting site on its own worker thread, exposing progress in
 * public fields and results through item_event_occur. start picks download_file or upload_file by
 * flag. Both first fetch a page with HTTP_MAN.GetUrlContent using the stored cookie and scrape
 * name="value" attributes with the same regex, then copy the file in 4096-byte chunks while
 * raising cur_pos. Both end in set_completed or set_fail, which set flag to 2 and state to 4, so
 * restart has to run before start will accept the item again. stop sets the shared cancel field
 * that both copy loops poll.
 */
using System;
using System.Text;
using System.Web;
using System.Net;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Collections.Specialized;
using System.Threading;

namespace sb_manager {

	public class link_item {
		/// <summary>
		/// When run through start, Start fires on the caller's thread, while Download and Upload
		/// fire on the worker thread; result tells whether the step succeeded.
		/// </summary>
		public delegate void	item_event(LINK_ITEM_EVENT ev, link_item li, bool result);
		public event item_event	item_event_occur;
		public string			url;
		public string			status;
		public int				flag = 0;			//0 - download, 1 - upload, 2 - rest
		public long				cur_pos = 0;		//bytes moved so far
		public long				last_pos = 0;		//cur_pos at the last refresh, for the speed
		public long				size = 0;
		public int				state = 0;			//0 - in wait, 1 - start moving, 2 - pause moving, 3 - stopped moving, 4 - completed moving
		public int				lst_indx = 0;
		/// <summary>
		/// True after set_completed; false after set_fail.
		/// </summary>
		public bool				ret_state = false;
		/// <summary>
		/// restart turns this into flag with Convert.ToInt32, so false gives 0 (download) and true
		/// gives 1 (upload).
		/// </summary>
		public bool				updown = false;
		public string			cookie = "";
		public string			path_down = "";
		public string			down_link = "";
		public string			del_link = "";
		/// <summary>
		/// Set by stop and read by the copy loops in down_file and upload_file; start,
		/// set_completed and set_fail clear it.
		/// </summary>
		private bool			cancel = false;
		private Thread			worker;

		public link_item() {}

		public bool start(string cook, string pth) {
			// Refuses to start while already running or paused, and a finished item (flag 2) until
			// restart gives it back its direction; a stopped item can be restarted.
			if(state == 2 || state == 1 || flag == 2) return false;
			// Counters restart from zero; for a download, down_file may later move cur_pos to the
			// length of a partly saved file to resume it.
			size = cur_pos = 0;
			last_pos = cur_pos;
			path_down = pth;
			cookie = cook;
			cancel = false;
			// Flag 0 makes a download thread, flag 1 an upload thread.
			switch(flag) {
			case 0:
				worker = new Thread(new ThreadStart(download_file));
				break;
			case 1:
				worker = new Thread(new ThreadStart(upload_file));
				break;
			}
			// State and the Start event come before the thread runs, so handlers see state 1
			// before any Download or Upload event.
			state = 1;
			if(item_event_occur != null)
				item_event_occur(LINK_ITEM_EVENT.Start, this, true);
			worker.Start();
			return true;
		}

		public bool restart() {
			// Only a running item is refused; resetting flag from updown clears the flag 2 that
			// makes start refuse a finished item.
			if(state != 1) {
				status	= "waiting...";
				state	= 0;
				flag	= Convert.ToInt32(updown);
				size	= cur_pos = 0;
				return true;
			}
			return false;
		}

		public bool stop() {return stop(0);}
		public bool stop(int p) {
			status = "stopping...";
			if(worker != null) {
				cancel = true;
				int i = 0;
				// Polls every 10 ms until the worker ends on its own after seeing cancel, giving
				// up after about 3001 polls (roughly 30 seconds) and then aborting it.
				while(worker.ThreadState != ThreadState.Stopped) {
					if(i++ > 3000) break;
					Thread.Sleep(10);
				}
				worker.Abort();
			}
			if(worker != null) worker.Join();
			status	= "STOPPED";
			// State becomes 3 and Stop is raised even when no worker was ever started.
			state	= 3;
			cancel	= false;
			if(item_event_occur != null)
				item_event_occur(LINK_ITEM_EVENT.Stop, this, true);
			return true;
		}

		public bool pause() {
			return false;
		}

		public void set_last_pos(long z) {last_pos = z;}

		public bool delete_file() {
			status = "deliting from server...";
			ASCIIEncoding encoding = new ASCIIEncoding();
			// The form body is everything from the last "id=" in del_link plus "&done=Delete"; a
			// link ending "?id=42" posts "id=42&done=Delete", and a link without "id=" posts an
			// empty body.
			int index = del_link.LastIndexOf("id=");
			string p = "";
			if(del_link.Length == 0) return false;
			if(index >= 0) p = del_link.Substring(index) + "&done=Delete";
			byte[] bytes = encoding.GetBytes(p);
			string s = HTTP_MAN.GetUrlContent("http://sendboom.com/delete.php", bytes, ref cookie, false);
			// The confirmation text must appear after position 0 to count as success; both links
			// are then cleared.
			if(s.IndexOf("File has been removed..") > 0) {
				status = "DELETED";
				del_link = down_link = "";
				if(item_event_occur != null)
					item_event_occur(LINK_ITEM_EVENT.Delete, this, true);
				return true;
			}
			status = "Deleting FAIL";
			if(item_event_occur != null)
				item_event_occur(LINK_ITEM_EVENT.Delete, this, false);
			return false;
		}	

		/// <summary>
		/// Sends its own GET with the cookie and returns the Content-Length header, which is -1
		/// when the server sends none.
		/// </summary>
		public long get_file_size(string url) {
			HttpWebRequest		request			= (HttpWebRequest)HttpWebRequest.Create(url);
			request.Headers.Add(HttpRequestHeader.Cookie, cookie);		
			HttpWebResponse  response			= (HttpWebResponse)request.GetResponse();
			response.Close();
			request.Abort();
			return response.ContentLength;
		}

		public bool down_file(string url, string pth) {
			HttpWebRequest		request = null;
			FileStream			lfs = null;
			HttpWebResponse		response = null;
			try {
				request			= (HttpWebRequest)HttpWebRequest.Create(url);
				request.Headers.Add(HttpRequestHeader.Cookie, cookie);				
				// The size comes from a separate request made before this one is sent.
				size			= get_file_size(url);
				
				if(File.Exists(pth)) {
					// An existing file's length becomes the resume point; if it equals size the
					// user chooses between keeping it and starting over from byte 0.
					cur_pos			= (new FileInfo(pth)).Length;				
					if(cur_pos == size) {
						if(MessageBox.Show("File already existing, redownload?", "Manager", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
							cur_pos			= 0;
							flag			= Convert.ToInt32(updown);
						} else {
							request.Abort();
							return true;
						}					
					}
					
					// Range is only requested when not flagged done.
					if(cur_pos > 0 && flag != 2)
						request.AddRange(cur_pos);
				}
				
				response		= (HttpWebResponse)request.GetResponse();
				// 200 means the whole file follows, so it is overwritten; 206 means the range was
				// honoured, so bytes are appended.
				if(response.StatusCode == HttpStatusCode.OK) {
					lfs = new FileStream(pth, FileMode.Create );
				} else if(response.StatusCode == HttpStatusCode.PartialContent) {
					lfs = new FileStream(pth, FileMode.Append); 
				}
				Stream		rs				= response.GetResponseStream();
				int			bytesRead		= 0;
				byte[]		buffer			= new byte[4096];
			
				// Each chunk is written before the test, and the loop ends on a zero-byte read or
				// when cancel is set; a cancelled copy still returns true.
				do {
					bytesRead	= rs.Read(buffer, 0, buffer.Length);
					lfs.Write(buffer, 0, bytesRead);
					cur_pos		+= bytesRead;
				} while(bytesRead > 0 && !cancel);
				if(cancel) {
					request.Abort();
				}
				rs.Close();
				lfs.Close();
				response.Close();
				return true;
			} catch(Exception e) {
				if(lfs != null)			lfs.Close();
				if(response != null)	response.Close();
				if(request != null)		request.Abort();
				status = e.Message;
				return false;
			}
		}

		/// <summary>
		/// The page at url is checked for two known error messages before its download link is
		/// scraped.
		/// </summary>
		public void download_file() {
			try {
				if(cookie.Length == 0) {
					set_fail();
					status = "FAIL(Login)";
					ret_state = false;
					if(item_event_occur != null) item_event_occur(LINK_ITEM_EVENT.Download, this, false);
					return;
				}
				status					= "downloading...";
				string s				= HTTP_MAN.GetUrlContent(url, null, ref cookie, true);
				if(s.IndexOf("You have got max allowed download sessions from the same IP") >= 0) {
					set_fail();
					status				= "FAIL! Above MAX Downloads from the same IP";
					if(item_event_occur != null) item_event_occur(LINK_ITEM_EVENT.Download, this, false);
					return;
				}
				if(s.IndexOf("Your requested file is not found") >= 0) {
					set_fail();
					status				= "FAIL! File NOT Found";
					if(item_event_occur != null) item_event_occur(LINK_ITEM_EVENT.Download, this, false);
					return;					
				}
				// Without "downloadfile" in the page, m.Index is 0 and scanning starts at the page
				// start.
				Match m					= Regex.Match(s, @"downloadfile");
				// Captures an attribute name and its quoted value, e.g. href="x" gives groups
				// "href" and "x".
				string mypattern		= @"([^= ]*)=""([^""]*)""";
				// Only the 2048 characters after the first "downloadfile" are scanned for
				// attributes, or as many as the page has.
				string v				= s.Substring(m.Index, Math.Min(2048, s.Length - m.Index));
				MatchCollection matches	= Regex.Matches(v, mypattern);
				foreach(Match match in matches) {
					switch(match.Groups[1].ToString()) {
					case "href":
						v				= match.Groups[2].ToString();
						// The saved name is the last path segment after the first "name=" in the
						// link, e.g. "...?name=dir/a.zip" saves "a.zip" under path_down.
						s				= Path.GetFileName(v.Substring(v.IndexOf("name=") + 5));
						down_link		= path_down + "\\" + s;
						if(down_file(v, down_link)) {
							// A cancelled download returns with no Download event, since stop
							// raises Stop itself.
							if(cancel) return;
							set_completed();
							if(item_event_occur != null) item_event_occur(LINK_ITEM_EVENT.Download, this, true);
						} else {
							set_fail();
							if(item_event_occur != null) item_event_occur(LINK_ITEM_EVENT.Download, this, false);
						}
						return;
					}					
				}
				// No href in the scanned block fails.
				set_fail();
				if(item_event_occur != null) item_event_occur(LINK_ITEM_EVENT.Download, this, false);
			} catch(Exception e) {
				set_fail();
				status = e.Message;
				if(item_event_occur != null) item_event_occur(LINK_ITEM_EVENT.Download, this, false);
			}
		}

		/// <summary>
		/// Besides status, only ret_state differs from set_fail.
		/// </summary>
		private void set_completed() {
			status	= "COMPLETED";
			flag	= 2;
			state	= 4;
			ret_state = true;
			cancel = false;
		}

		private void set_fail() {
			status	= "FAIL";
			flag	= 2;
			state	= 4;
			ret_state = false;
			cancel = false;
		}

		/// <summary>
		/// The first href after "Your Download-Link:" becomes the download link and the second the
		/// delete link; at most 1024 characters from that marker are scanned, and none without it.
		/// </summary>
		public bool get_rule_links() {
			status = "retriving links...";
			// The links page is read with the same cookie the upload used.
			string s			= HTTP_MAN.GetUrlContent("http://sendboom.com/members.php?showlinks=1", null, ref cookie, true);
			int index			= s.IndexOf("Your Download-Link:");
			s					= (index >= 0) ? s.Substring(index, Math.Min(1024, s.Length - index)) : "";
			string mypattern	= @"([^= ]*)=""([^""]*)""";
			MatchCollection matches = Regex.Matches(s, mypattern);
			int href_num		= 0;
			foreach(Match match in matches) {
				if(match.Groups[1].ToString() == "href") {
					switch(href_num++) {
					case 0: down_link = match.Groups[2].ToString(); break;
					case 1: del_link = match.Groups[2].ToString();	break;
					}					
				}
			}
			// down_link is not cleared first, so a value from an earlier call still counts when
			// none is found now.
			return (down_link != "" && down_link != null);
		}

        public void upload_file() {
			FileStream fileStream		= null;
			HttpWebRequest webrequest	= null;
			try {

				//////// upload file ///////

				if(cookie.Length == 0) {
					set_fail();
					status = "FAIL(Login)";
					if(item_event_occur != null) item_event_occur(LINK_ITEM_EVENT.Upload, this, false);
					return;
				}
				status						= "uploading...";
				NameValueCollection nvc		= new NameValueCollection();
				// The upload form's action URL and hidden fields come from the site's index page.
				string s = HTTP_MAN.GetUrlContent("http://sendboom.com/index.php", null, ref cookie, true);
				string upload_url			= parse_upload_form(s, ref nvc);
				string contentType			= "application/octet-stream";
				// The boundary is ten dashes plus the current tick count in hex.
				string boundary				= "----------" + DateTime.Now.Ticks.ToString("x");
				webrequest					= (HttpWebRequest)HttpWebRequest.Create(upload_url);
				webrequest.ContentType		= "multipart/form-data; boundary=" + boundary;
				webrequest.Method			= "POST";
				// With write buffering off, ContentLength has to be known before GetRequestStream,
				// so the header, file and trailing boundary sizes are summed first.
				webrequest.AllowWriteStreamBuffering = false;
				// 36000000 ms is ten hours, leaving room for large uploads.
				webrequest.Timeout			= 36000000;
				webrequest.KeepAlive		= false;
				webrequest.Headers.Add(HttpRequestHeader.Cookie, cookie);
				StringBuilder sb	= new StringBuilder();
				// Each scraped form field becomes its own part ahead of the file part.
				if(nvc != null) {
					foreach (string key in nvc.Keys) {
						sb.Append("--");
						sb.Append(boundary);
						sb.Append("\r\n");
						sb.Append("Content-Disposition: form-data; name=\"");
						sb.Append(key);
						sb.Append("\";\r\n\r\n");
						sb.Append(nvc.Get(key));
						sb.Append("\r\n");
					}
				}
				sb.Append("--");
				sb.Append(boundary);
				sb.Append("\r\n");
				sb.Append("Content-Disposition: form-data; name=\"");
				sb.Append("uploadfile_0");
				sb.Append("\"; filename=\"");
				sb.Append(Path.GetFileName(url));
				sb.Append("\"");
				sb.Append("\r\n");
				sb.Append("Content-Type: ");
				sb.Append(contentType);
				sb.Append("\r\n");
				sb.Append("\r\n");
				
				string postHeader		= sb.ToString();
				byte[] postHeaderBytes	= Encoding.UTF8.GetBytes(postHeader);
				byte[] boundaryBytes	=	Encoding.ASCII.GetBytes("\r\n--" + boundary + "\r\n");
				fileStream				= new FileStream(url, FileMode.Open, FileAccess.Read);
				// For example a 300-byte header, a 1000-byte file and a 40-byte trailer give 1340.
				long length				= postHeaderBytes.Length + fileStream.Length + boundaryBytes.Length;
				webrequest.ContentLength = length;
				Stream requestStream	= webrequest.GetRequestStream();
				requestStream.Write(postHeaderBytes, 0, postHeaderBytes.Length);
				size					= fileStream.Length;
				cur_pos					= 0;

				// The buffer never exceeds the file; for an empty file it has length 0, Read
				// returns 0 and the loop ends at once.
				byte[] buffer			= new byte[Math.Min(4096, fileStream.Length)];
				int bytesRead			= 0;
				while( (bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0 && !cancel) {
					cur_pos += bytesRead;
					requestStream.Write(buffer, 0, bytesRead);
				}
				fileStream.Close();
				// Cancelling mid-upload aborts the request and marks the item failed without
				// raising Upload.
				if(cancel) {
					webrequest.Abort();
					set_fail();
					return;
				}
				requestStream.Write(boundaryBytes, 0, boundaryBytes.Length);
				requestStream.Close();
				WebResponse response	= webrequest.GetResponse();
				Stream respStream		= response.GetResponseStream();
				StreamReader sr			= new StreamReader(respStream);
				// The reply body is read and dropped; the links come from the members page
				// instead.
				sr.ReadToEnd();
				response.Close();
				
				//get links
				get_rule_links();

				// Completion does not depend on get_rule_links finding links; down_link and
				// del_link keep whatever it scraped.
				set_completed();

				if(item_event_occur != null) item_event_occur(LINK_ITEM_EVENT.Upload, this, true);

			} catch(Exception e) {
				if(fileStream != null)	fileStream.Close();
				if(webrequest != null)	webrequest.Abort();
				set_fail();
				status = e.Message;
				if(item_event_occur != null) item_event_occur(LINK_ITEM_EVENT.Upload, this, false);
			}
		}

		public string parse_upload_form(string test, ref NameValueCollection nvc) {
			// Scans at most 2048 characters from the first "uploadform", or from the page start
			// when it is absent.
			Match m				= Regex.Match(test, @"uploadform");
			string mypattern	= @"([^= ]*)=""([^""]*)""";
			string name			= "";
			string action		= "";
			test				= test.Substring(m.Index, Math.Min(2048, test.Length - m.Index));
			MatchCollection matches = Regex.Matches(test, mypattern);
			foreach(Match match in matches) {				
				switch(match.Groups[1].ToString()) {
				case "action":
					action = match.Groups[2].ToString();
					break;
				case "name":
					name = match.Groups[2].ToString();
					break;
				case "value":
					// A value is stored under the most recent name, so name="a" value="1" gives
					// nvc["a"] = "1"; a value before any name goes under the empty key.
					nvc[name] = match.Groups[2].ToString();
					break;
				}
				
			}
			// Returns the last action attribute seen, or an empty string when none was found.
			return action;
		}
	}

}
