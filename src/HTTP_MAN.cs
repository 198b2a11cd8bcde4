using System;
using System.Net;
using System.Text;
using System.Web;
using System.IO;
using System.Windows.Forms;

namespace sb_manager
{
	static public class HTTP_MAN
	{
		/// <summary>
		/// Performs one GET or POST and returns the body read as code page 1251; any failure after
		/// the request is sent comes back as an empty string. Starting with no cookies, cooks gets
		/// back those the answer sets.
		/// </summary>
		static public string GetUrlContent(string url, byte[] paramString, ref string cooks, bool useGet)
		{
			HttpWebRequest httpWReq = (HttpWebRequest)HttpWebRequest.Create(url);
			httpWReq.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.0; .NET CLR 1.1.4322; .NET CLR 2.0.40607)";
			// Header is added even when empty; paramString is only read for POST and must not be
			// null then.
			if(cooks.Length == 0) httpWReq.CookieContainer = new CookieContainer();
			httpWReq.Headers.Add(HttpRequestHeader.Cookie, cooks);
			if(!useGet)
			{
				httpWReq.Method = "POST";
				httpWReq.ContentType = "application/x-www-form-urlencoded";
				using(Stream writeStream = httpWReq.GetRequestStream())
				{
					writeStream.Write(paramString, 0, paramString.Length);
				}				
			}
			try
			{				
				HttpWebResponse hwr = (HttpWebResponse)httpWReq.GetResponse();
				if(httpWReq.CookieContainer != null) cooks = httpWReq.CookieContainer.GetCookieHeader(httpWReq.RequestUri);
				string content;
				using(Stream s = hwr.GetResponseStream())
				{
					content = new StreamReader(s,System.Text.Encoding.GetEncoding(1251)).ReadToEnd();
				}				
				hwr.Close();
				return content;
			}
			catch(System.Exception e)
			{
				if(e is WebException && ((WebException)e).Response != null) ((WebException)e).Response.Close();
				return "";
			}
			
		}
	}
}
