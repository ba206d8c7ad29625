/*
 * Sends single HTTP GET or POST requests through HttpWebRequest and returns a ResponseResult
 * holding the body text, the status code or an exception message. Every public method funnels into
 * the private seven-argument SendRequest, which appends a time-based rn query parameter, attaches
 * and updates one process-wide cookie container, and decodes the body with a chosen encoding or
 * UTF-8. The array overloads try URLs in order until one yields a non-empty body.
 * SendRequestByGetForClient re-requests the same URL under other encodings until the text contains
 * an expected marker. Timeouts are given in seconds.
 */
namespace PrinoVio.APISdk.Utils
{
    using System;
    using System.IO;
    using System.Net;
    using System.Text;

    public class HttpRequestTools
    {
        /// <summary>
        /// Static, so cookies received by any cookie-enabled call are sent by every later
        /// cookie-enabled call in the process, across all callers; it stays null until some
        /// response carries Set-Cookie.
        /// </summary>
        private static CookieContainer valideCookie = null;
        /// <summary>
        /// Taken only around the encoding probes in SendRequestByGetForClient; ordinary requests
        /// run without locking.
        /// </summary>
        private static object lockObj = new object();

        public static ResponseResult SendRequestByGet(string URL, int Timeout, bool bWithCookie)
        {
            return SendRequest(URL, Timeout, "GET", null, null, bWithCookie);
        }
        /// <summary>
        /// 模糊多个URL接口，只有前一个访问报错尝试访问下一个
        /// </summary>
        /// <param name="URLArray"></param>
        /// <param name="Timeout"></param>
        /// <param name="bWithCookie"></param>
        /// <returns></returns>
        public static ResponseResult SendRequestByGet(string[] URLArray, int Timeout, bool bWithCookie)
        {
            ResponseResult eResponseResult = new ResponseResult();
            // A null or empty array returns a NotFound result without making any network call.
            if (URLArray == null || URLArray.Length == 0)
            {
                eResponseResult.ExceptionMsg = "待访问的接口为空";
                eResponseResult.ResponseData = "";
                eResponseResult.CurrHttpStatuCode = HttpStatusCode.NotFound;
                return eResponseResult;
            }
            // Success is judged by a non-empty body, not by status code. A request that throws
            // leaves ResponseData null, and HttpWebRequest raises HTTP error statuses as
            // exceptions, so the next URL is tried. If every URL fails, the last URL's result is
            // returned.
            for (int i = 0; i < URLArray.Length; i++)
            {
                eResponseResult = SendRequest(URLArray[i], Timeout, "GET", null, null, bWithCookie);
                if (!string.IsNullOrEmpty(eResponseResult.ResponseData))
                {
                    return eResponseResult;
                }
            }
            return eResponseResult;
        }
        private static ResponseResult SendRequestByGet(string URL, int Timeout, Encoding eReadEncoding, bool bWithCookie)
        {
            return SendRequest(URL, Timeout, "GET", null, null, eReadEncoding, bWithCookie);
        }

        /// <summary>
        /// 自动编码的方式
        /// </summary>
        /// <param name="URL"></param>
        /// <param name="Timeout"></param>
        /// <param name="eReadEncoding"></param>
        /// <param name="bWithCookie"></param>
        /// <param name="sMustContainsIfNotNullForChangeEncoding">满足该条件则不处理，不满足则自动试探各种编码读取方式</param>
        /// <returns></returns>
        public static ResponseResult SendRequestByGetForClient(string URL, int Timeout, Encoding eReadEncoding, bool bWithCookie, string sMustContainsIfNotNullForChangeEncoding)
        {
            //1.准备默认的编码
            ResponseResult eFirstResult = SendRequest(URL, Timeout, "GET", null, null, eReadEncoding, bWithCookie);
            // Probing happens only when the first body is non-empty, a marker was given and the
            // body lacks it. A null marker turns probing off, and an empty-string marker always
            // matches, since IndexOf returns 0, so probing never runs.
            if (eFirstResult != null && !string.IsNullOrEmpty(eFirstResult.ResponseData) && sMustContainsIfNotNullForChangeEncoding != null && eFirstResult.ResponseData.IndexOf(sMustContainsIfNotNullForChangeEncoding) < 0)
            {
                #region 直接单线程处理
                Encoding eEncodingObj;
                // Each candidate encoding costs a full new request to the same URL, with a fresh
                // rn parameter.
                foreach (string sEncodingName in EncodeUtils.listChangeEncoding)
                {
                    //先挑选不同的编码迅速的找一遍
                    eEncodingObj = EncodeUtils.GetCurrEncoding(sEncodingName);
                    //后台做锁，防止，多线程的问题
                    if (eEncodingObj != eReadEncoding)
                    {
                        //锁定
                        lock (lockObj)
                        {
                            // Encodings that are the same object as eReadEncoding are skipped. For
                            // each probe, a body containing the marker is returned at once. A
                            // non-empty body without the marker moves on to the next encoding. An
                            // empty body, meaning the request failed, leaves the lock and hits the
                            // break, which ends probing with that empty result.
                            eFirstResult = SendRequest(URL, Timeout, "GET", null, null, eEncodingObj, bWithCookie);
                            if (eFirstResult != null && !string.IsNullOrEmpty(eFirstResult.ResponseData))
                            {
                                if (eFirstResult.ResponseData.IndexOf(sMustContainsIfNotNullForChangeEncoding) > -1)
                                {
                                    return eFirstResult;
                                }
                                continue;
                            }
                        }
                        break;
                    }
                }
                #endregion
            }
            // If no encoding produced the marker, this is the last probe's result, whose text
            // still lacks it.
            return eFirstResult;
        }
        public static ResponseResult SendRequestByPost(string URL, int Timeout, string sPostData, bool bWithCookie)
        {
            // The form body is encoded as UTF-8; the response is also decoded as UTF-8 because no
            // read encoding is passed.
            return SendRequest(URL, Timeout, "POST", sPostData, Encoding.UTF8, bWithCookie);
        }
        /// <summary>
        /// 模糊多个URL接口，只有前一个访问报错尝试访问下一个
        /// </summary>
        /// <param name="URLArray"></param>
        /// <param name="Timeout"></param>
        /// <param name="sPostData"></param>
        /// <param name="bWithCookie"></param>
        /// <returns></returns>
        public static ResponseResult SendRequestByPost(string[] URLArray, int Timeout, string sPostData, bool bWithCookie)
        {
            ResponseResult eResponseResult = new ResponseResult();
            if (URLArray == null || URLArray.Length == 0)
            {
                eResponseResult.ExceptionMsg = "待访问的接口为空";
                eResponseResult.ResponseData = "";
                eResponseResult.CurrHttpStatuCode = HttpStatusCode.NotFound;
                return eResponseResult;
            }
            for (int i = 0; i < URLArray.Length; i++)
            {
                // Uses the same first-non-empty-body rule as the GET array overload, sending the
                // same form data to each URL.
                eResponseResult = SendRequest(URLArray[i], Timeout, "POST", sPostData, Encoding.UTF8, bWithCookie);
                if (!string.IsNullOrEmpty(eResponseResult.ResponseData))
                {
                    return eResponseResult;
                }
            }
            return eResponseResult;
        }

        /// <summary>
        /// Never throws to the caller. On any exception the message is stored and logged,
        /// ResponseData stays unset and CurrHttpStatuCode keeps its default.
        /// </summary>
        private static ResponseResult SendRequest(string URL, int Timeout, string sMethod, string sPostData, Encoding writeEnc, Encoding readEnc, bool bWithCookie)
        {
            ResponseResult eResponseResult = new ResponseResult();
            // Without a URL there is no request, and the result reports NotFound.
            if (URL == null || string.IsNullOrEmpty(URL))
            {
                eResponseResult.ExceptionMsg = "没有提供待访问的接口地址";
                eResponseResult.CurrHttpStatuCode = HttpStatusCode.NotFound;
                return eResponseResult;
            }
            //构造URL
            if (URL.IndexOf("?") > -1)
            {
                URL = string.Format("{0}&rn={1}", URL, DateTime.Now.ToString("yyyyMMddHHmmsshhh"));
            }
            else
            {
                URL = string.Format("{0}?rn={1}", URL, DateTime.Now.ToString("yyyyMMddHHmmsshhh"));
            }

            sMethod = sMethod.ToUpper();
            HttpWebRequest httpWebRequest = null;
            HttpWebResponse httpWebResponse = null;
            string sSetCookieFromResponse = "";
            try
            {
                httpWebRequest = (HttpWebRequest)WebRequest.Create(URL);
                // Any method other than GET, compared case-insensitively, goes out as POST.
                httpWebRequest.Method = (string.Compare(sMethod, "GET", true) == 0 ? "GET" : "POST");
                httpWebRequest.Accept = "text/html, application/xhtml+xml, */*";
                httpWebRequest.Headers.Add(HttpRequestHeader.AcceptLanguage, "zh-CN,zh");
                httpWebRequest.Headers.Add(HttpRequestHeader.AcceptEncoding, "deflate");
                httpWebRequest.UserAgent = "Mozilla/5.0 (compatible;Windows NT 6.1; WOW64;Trident/6.0;MSIE 9.0) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/33.0.1750.27 Safari/537.36";
                httpWebRequest.KeepAlive = false;
                // Timeout is in seconds; for example, 15 becomes 15000 milliseconds.
                httpWebRequest.Timeout = Timeout * 1000;
                // The container is attached only once some earlier response supplied a cookie, so
                // the first cookie-enabled call goes out without one.
                if (bWithCookie && valideCookie != null)
                {

                    httpWebRequest.CookieContainer = valideCookie;


                }
                // A body is written only when sPostData is non-empty, so a POST with empty data is
                // sent with no body.
                if (!string.IsNullOrEmpty(sPostData))
                {
                    httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                    Encoding eCoder = writeEnc;
                    if (writeEnc == null)
                    {
                        eCoder = Encoding.UTF8;
                    }
                    byte[] bToPostDatas = eCoder.GetBytes(sPostData);
                    // ContentLength must be set before GetRequestStream, because opening the
                    // request stream commits the headers.
                    httpWebRequest.ContentLength = bToPostDatas.Length;  //设置POST数据的长度
                    Stream newStream = httpWebRequest.GetRequestStream();
                    newStream.Write(bToPostDatas, 0, bToPostDatas.Length);
                    newStream.Close();
                }
                // Statuses such as 404 or 500 throw a WebException here and land in the catch, so
                // only successful statuses are recorded below.
                httpWebResponse = httpWebRequest.GetResponse() as HttpWebResponse;
                if (httpWebResponse != null)
                {
                    if (bWithCookie)
                    {
                        sSetCookieFromResponse = httpWebResponse.Headers.Get("Set-Cookie");
                        if (!string.IsNullOrEmpty(sSetCookieFromResponse))
                        {
                            valideCookie = valideCookie ?? new CookieContainer();
                            // The Set-Cookie text is parsed relative to the request URL, which
                            // supplies the default domain and path for cookies that omit them.
                            valideCookie.SetCookies(new Uri(URL), sSetCookieFromResponse);
                        }
                    }

                    eResponseResult.CurrHttpStatuCode = httpWebResponse.StatusCode;
                }
                Encoding eDefaultContentEncoding = Encoding.UTF8;
                if (readEnc != null)
                {
                    eDefaultContentEncoding = readEnc;
                }
                // Without a read encoding the body is decoded as UTF-8; any charset the server
                // declares is not consulted.
                using (StreamReader reader = new StreamReader(httpWebResponse.GetResponseStream(), eDefaultContentEncoding))
                {
                    eResponseResult.ResponseData = reader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                eResponseResult.ExceptionMsg = ex.Message;
                // The logged host comes from PublicConst.GetHostDomainUrl(), not from the URL that
                // failed.
                LogTools.SaveLog(string.Format("访问网络接口【{0}】上的接口出现错误,消息=【{1}】,调试信息【{2}】", PublicConst.GetHostDomainUrl(), ex.Message, ex.StackTrace));
            }
            finally
            {
                // Runs on both success and failure; closing the response releases the connection
                // before the request is aborted.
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
        private static ResponseResult SendRequest(string URL, int Timeout, string sMethod, string sPostData, Encoding writeEnc, bool bWithCookie)
        {
            // Passes a null read encoding, so SendRequest decodes the body as UTF-8.
            return SendRequest(URL, Timeout, sMethod, sPostData, writeEnc, null, bWithCookie);
        }
    }
}
