/*
 * Sends HTTP requests through HttpWebRequest, letting the caller set the method, headers, Accept,
 * user agent, keep-alive, redirect and Expect-100 behaviour, and returns a ResponseResult. Cookies
 * live in a per-instance container, so separate instances keep separate sessions and ClearCache
 * drops one. Every call reaches SendRequestBase. It encodes POST data as multipart/form-data,
 * stores cookies from the response, follows a 302 by issuing a GET through the private
 * SendRequestByGet, and reads the body either by Content-Length or to the end of the stream.
 * Failures are reported in ExceptionMsg rather than thrown.
 */
namespace PrinoVio.APISdk.Utils
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text;

    public class HttpRequestToolsV2
    {
        /// <summary>
        /// Null until a cookie-enabled response carries a cookie header; after that it is reused by
        /// every cookie-enabled request on this instance.
        /// </summary>
        private CookieContainer valideCookie = null;

        /// <summary>
        /// After this, the next cookie-enabled request goes out without cookies, and ExistsCookie
        /// returns false until a new cookie arrives.
        /// </summary>
        public void ClearCache()
        {
            valideCookie = null;
        }

        public bool ExistsCookie()
        {
            return valideCookie != null;
        }

        /// <summary>
        /// Resolves a redirect target against the request host.
        /// </summary>
        private string GetAbsoluteUrl(string sHostUrl, string sRerectToUrl, string sReferUrl)
        {
            if (string.IsNullOrEmpty(sRerectToUrl))
            {
                return "";
            }

            if (sRerectToUrl.IndexOf("http") < 0)
            {
                //是相对路径
                return string.Format("http{0}://{1}/{2}", (sReferUrl.IndexOf("https") > -1 ? "s" : ""), sHostUrl, sRerectToUrl.TrimStart(new char[] { '/' }));
            }
            return sRerectToUrl;
        }

        public ResponseResult SendRequest(string URL, string sMethod, int Timeout, string sPostData, Encoding writeEnc, Encoding readerEnc, bool bWithCookie, Dictionary<string, string> dictRequestHeader, string sAccept, string sUserAgent, bool bKeepAlive, bool bEnableP3P, bool bAllowRedrect, bool bEnableExpect100Continue)
        {
            return SendRequestBase(URL, sMethod, Timeout, sPostData, writeEnc, readerEnc, bWithCookie, dictRequestHeader, sAccept, sUserAgent, bKeepAlive, bEnableP3P, bAllowRedrect, bEnableExpect100Continue);
        }

        /// <summary>
        /// 模糊多个URL接口，只有前一个访问报错尝试访问下一个
        /// </summary>
        /// <param name="URLArray"></param>
        /// <param name="Timeout"></param>
        /// <param name="sPostData"></param>
        /// <param name="bWithCookie"></param>
        /// <returns></returns>
        public ResponseResult SendRequestByPost(string[] URLArray, int Timeout, string sPostData, bool bWithCookie)
        {
            ResponseResult eResponseResult = new ResponseResult();
            if (URLArray == null || URLArray.Length == 0)
            {
                eResponseResult.ExceptionMsg = "待访问的接口为空";
                eResponseResult.ResponseData = "";
                eResponseResult.CurrHttpStatuCode = HttpStatusCode.NotFound;
                return eResponseResult;
            }

            // Every URL in the loop shares these fixed settings and the same Accept-Language
            // header.
            Dictionary<string, string> dictRequestHeader = new Dictionary<string, string>();
            string sUserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/40.0.2214.94 Safari/537.36";
            dictRequestHeader["Accept-Language"] = "zh-cn";
            foreach (string sURL in URLArray)
            {
                eResponseResult = this.SendRequest(sURL, "POST", Timeout, sPostData, Encoding.UTF8, Encoding.UTF8, bWithCookie, dictRequestHeader, "*/*", sUserAgent, false, false, false, true);
                if (!string.IsNullOrEmpty(eResponseResult.ResponseData))
                {
                    return eResponseResult;
                }
            }
            return eResponseResult;
        }

        /// <summary>
        /// 发送http请求
        /// </summary>
        /// <param name="URL"></param>
        /// <param name="sMethod"></param>
        /// <param name="Timeout"></param>
        /// <param name="sPostData"></param>
        /// <param name="writeEnc"></param>
        /// <param name="readerEnc"></param>
        /// <param name="dictRequestHeader">http Request头，为空默认处理</param>
        /// <returns></returns>
        private ResponseResult SendRequestBase(string URL, string sMethod, int Timeout, string sPostData, Encoding writeEnc, Encoding readerEnc, bool bWithCookie, Dictionary<string, string> dictRequestHeaderKeyValues, string sAccept, string sUserAgent, bool bKeepAlive, bool bEnableP3P, bool bAllowRedrect, bool bEnableExpect100Continue)
        {
            ResponseResult eResponseResult = new ResponseResult();
            // Without a URL there is no request, and the result reports NotFound.
            if (URL == null || string.IsNullOrEmpty(URL))
            {
                eResponseResult.ExceptionMsg = "没有提供待访问的接口地址";
                eResponseResult.CurrHttpStatuCode = HttpStatusCode.NotFound;
                return eResponseResult;
            }

            HttpWebRequest httpWebRequest = null;
            HttpWebResponse httpWebResponse = null;
            string sSetCookieFromResponse = "";
            string objBoundary = "";
            // Used when sMethod is null or empty, so an unspecified method is sent as POST with a
            // multipart body.
            string sMethodLocalDefault = "POST";
            try
            {
                //分界符
                objBoundary = DateTime.Now.Ticks.ToString("x");


                // The boundary is the current tick count in hex. The Content-Type header carries
                // it bare, and the body writes it with a "--" prefix added below, as multipart
                // framing requires.
                httpWebRequest = (HttpWebRequest)WebRequest.Create(URL);
                // Set on every request, GET included.
                httpWebRequest.ContentType = "multipart/form-data; boundary=" + objBoundary;
                if (!string.IsNullOrEmpty(sMethod))
                {
                    sMethodLocalDefault = sMethod.ToUpper();
                }
                httpWebRequest.Method = sMethodLocalDefault;
                httpWebRequest.Accept = (string.IsNullOrEmpty(sAccept) ? "text/html, application/xhtml+xml, */*" : sAccept);
                httpWebRequest.KeepAlive = bKeepAlive;
                httpWebRequest.Credentials = CredentialCache.DefaultCredentials;
                httpWebRequest.AllowAutoRedirect = bAllowRedrect;
                if (!bEnableExpect100Continue)
                {
                    // The value is written only to turn the feature off. It lives on the
                    // ServicePoint shared by requests to the same host, so it carries over to
                    // later requests to that endpoint.
                    httpWebRequest.ServicePoint.Expect100Continue = bEnableExpect100Continue;
                }
                if (bEnableP3P)
                {
                    httpWebRequest.Headers.Add("P3P", "CP=\"ALL\u00A0ADM\u00A0DEV\u00A0PSAi\u00A0COM\u00A0OUR\u00A0OTRo\u00A0STP\u00A0IND\u00A0ONL\"");
                }
                //requestHeaderKeyValues
                if (dictRequestHeaderKeyValues != null && dictRequestHeaderKeyValues.Count > 0)
                {
                    // Referer is a restricted header that the Headers collection of an
                    // HttpWebRequest rejects, so it is set through its property; every other key
                    // goes through the indexer, which replaces any earlier value.
                    foreach (string spk in dictRequestHeaderKeyValues.Keys)
                    {
                        if (spk == "Referer")
                        {
                            httpWebRequest.Referer = dictRequestHeaderKeyValues[spk];
                        }
                        else
                        {
                            httpWebRequest.Headers[spk] = dictRequestHeaderKeyValues[spk];

                        }
                    }
                }
                // Assigned after the custom headers, so this value, or the default when sUserAgent
                // is empty, is the one sent.
                httpWebRequest.UserAgent = (string.IsNullOrEmpty(sUserAgent) ? "Mozilla/5.0 (compatible;Windows NT 6.1; WOW64;Trident/6.0;MSIE 9.0) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/33.0.1750.27 Safari/537.36" : sUserAgent);

                httpWebRequest.Timeout = Timeout * 1000;
                // Both the connect/response timeout and the stream read/write timeout are given in
                // seconds; for example, 20 becomes 20000 milliseconds.
                httpWebRequest.ReadWriteTimeout = Timeout * 1000;
                if (bWithCookie && valideCookie != null)
                {
                    httpWebRequest.CookieContainer = valideCookie;
                }

                //WriteData
                if (sMethodLocalDefault == "POST")
                {
                    // The whole body is built in memory first so that its length is known for
                    // ContentLength before the request stream opens.
                    Stream postStream = new MemoryStream();


                    //头
                    objBoundary = "--" + objBoundary;
                    string Header = objBoundary + "\r\n" +
                                    "Content-Disposition: form-data; name=\"{0}\";\r\n\r\n" +
                                    "{1}\r\n";
                    System.Collections.Specialized.NameValueCollection postFields = new System.Collections.Specialized.NameValueCollection();
                    // Splits on & and then on the first = only. For example, "a=1&b=x=y&c" gives
                    // a="1", b="x=y" and c="". Values are not URL-decoded.
                    List<string> listPostItems = sPostData.Split(new string[] { "&" }, StringSplitOptions.RemoveEmptyEntries).ToList();
                    for (int i = 0; i < listPostItems.Count; i++)
                    {
                        List<string> kv = listPostItems[i].Split(new char[] { '=' }, 2).ToList();
                        // NameValueCollection merges repeated keys, so "a=1&a=2" becomes a single
                        // part for a with the value "1,2".
                        postFields.Add(kv[0], (kv.Count == 2 ? kv[1] : ""));
                    }



                    // Each field becomes one part: the boundary line, a Content-Disposition line
                    // with the name, a blank line, then the raw value, all encoded as UTF-8.
                    foreach (string Key in postFields.Keys)
                    {
                        // 字段开始
                        string FormItem = string.Format(Header, Key, (postFields[Key]));
                        byte[] FormItemBytes = System.Text.Encoding.UTF8.GetBytes(FormItem);
                        postStream.Write(FormItemBytes, 0, FormItemBytes.Length);
                    }

                    // The closing delimiter is the prefixed boundary followed by "--".
                    byte[] FootInfo = System.Text.Encoding.UTF8.GetBytes(objBoundary + "--\r\n");
                    postStream.Write(FootInfo, 0, FootInfo.Length);
                    httpWebRequest.ContentLength = postStream.Length;


                    Stream requestStream = httpWebRequest.GetRequestStream();

                    postStream.Position = 0;
                    byte[] buffer = new byte[postStream.Length];
                    postStream.Read(buffer, 0, buffer.Length);
                    postStream.Close();

                    requestStream.Write(buffer, 0, buffer.Length);
                    requestStream.Close();

                }

                httpWebResponse = httpWebRequest.GetResponse() as HttpWebResponse;
                if (httpWebResponse != null)
                {
                    if (bWithCookie)
                    {
                        sSetCookieFromResponse = httpWebResponse.Headers.Get("Set-Cookie");
                        // Falls back to a Cookie header on the response when no Set-Cookie is
                        // present.
                        if (sSetCookieFromResponse == null)
                        {
                            sSetCookieFromResponse = httpWebResponse.Headers.Get("Cookie");
                        }
                        if (!string.IsNullOrEmpty(sSetCookieFromResponse))
                        {
                            valideCookie = valideCookie ?? new CookieContainer();
                            valideCookie.SetCookies(new Uri(URL), sSetCookieFromResponse);
                        }
                    }

                    eResponseResult.CurrHttpStatuCode = httpWebResponse.StatusCode;
                    // Only a 302 is followed here. With AllowAutoRedirect false, other redirect
                    // codes come back as ordinary responses, with their body read below.
                    if (httpWebResponse.StatusCode == HttpStatusCode.Found)
                    {
                        //重定向处理
                        string sRedirectLocation = httpWebResponse.Headers["Location"];
                        sRedirectLocation = GetAbsoluteUrl(httpWebRequest.Host, sRedirectLocation, URL);
                        // Returning from inside the try still runs the finally, which closes this
                        // response first. The follow-up GET uses a 20-second timeout, keeps
                        // cookies on and passes no custom headers, so Referer is not carried over;
                        // each further 302 is followed the same way.
                        return SendRequestByGet(sRedirectLocation, 20, null, writeEnc, readerEnc, true, null, sAccept, sUserAgent, true, false, false);
                    }
                }
                else
                {
                    eResponseResult.ExceptionMsg = "http响应为null";
                    eResponseResult.ResponseData = "";
                    eResponseResult.CurrHttpStatuCode = HttpStatusCode.InternalServerError;
                }
                using (Stream resStream = httpWebResponse.GetResponseStream())
                {
                    #region 统一处理
                    if (resStream != null)
                    {
                        resStream.ReadTimeout = Timeout * 1000;//先设置超时时间，否则后面的读取时间过长
                        // ContentLength is -1 when the server sends no length, as with chunked
                        // responses, and that case goes to the read-to-end branch.
                        int iOriginalByteLength = (int)httpWebResponse.ContentLength;//获取原始长度
                        if (iOriginalByteLength > 0)
                        {
                            byte[] bOriginalBytes = new byte[iOriginalByteLength];
                            int iTotalCount = 0;//统计共读了多少个字节
                            int iReadCount = 0;//每次读取的长度
                            // Reads in chunks of at most 512 bytes. For example, a length of 1300
                            // is read as 512, 512, then 276.
                            while (iTotalCount < iOriginalByteLength)
                            {
                                if ((iOriginalByteLength - iTotalCount) > 512)
                                {
                                    //每次只最大读取512字节
                                    iReadCount = resStream.Read(bOriginalBytes, iTotalCount, 512);
                                }
                                else
                                {
                                    //读取最后一次
                                    iReadCount = resStream.Read(bOriginalBytes, iTotalCount, (iOriginalByteLength - iTotalCount));
                                }
                                // A zero read means the stream ended before the declared length,
                                // so the loop stops there.
                                if (iReadCount <= 0)
                                {
                                    break;
                                }
                                iTotalCount += iReadCount;
                            }
                            //转存文本  以源站的编码进行转换
                            if (readerEnc == null)
                            {
                                eResponseResult.ResponseData = Encoding.UTF8.GetString(bOriginalBytes);
                            }
                            else
                            {
                                eResponseResult.ResponseData = readerEnc.GetString(bOriginalBytes);
                            }
                        }
                        else//无法获知大小的采用关闭连接的方式
                        {
                            // Without a known length, the body is read until the server closes the
                            // stream, decoded with readerEnc or UTF-8.
                            StreamReader reader = new StreamReader(resStream, readerEnc ?? Encoding.UTF8);
                            eResponseResult.ResponseData = reader.ReadToEnd();
                        }
                    }
                    else
                    {
                        eResponseResult.ExceptionMsg = "远程服务器的http响应为null";
                        eResponseResult.ResponseData = "";
                    }
                    resStream.Close();
                    resStream.Dispose();
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Only the message is kept; nothing is written to the log here.
                eResponseResult.ExceptionMsg = ex.Message;
            }
            finally
            {
                if (httpWebResponse != null)
                {
                    httpWebResponse.Close();
                }
                if (httpWebRequest != null)
                {
                    httpWebRequest.Abort();
                    httpWebRequest = null;
                }
            }
            return eResponseResult;
        }
        /// <summary>
        /// The Timeout, sPostData and bWithCookie arguments are not used. The call always sends a
        /// GET with a 20-second timeout, no body, cookies enabled and Expect-100 on.
        /// </summary>
        private ResponseResult SendRequestByGet(string URL, int Timeout, string sPostData, Encoding writeEnc, Encoding readerEnc, bool bWithCookie, Dictionary<string, string> dictRequestHeader, string sAccept, string sUserAgent, bool bKeepAlive, bool bEnableP3P, bool bAllowRedrect)
        {
            return this.SendRequest(URL, "GET", 20, null, writeEnc, readerEnc, true, dictRequestHeader, sAccept, sUserAgent, bKeepAlive, bEnableP3P, bAllowRedrect, true);
        }
    }
}
