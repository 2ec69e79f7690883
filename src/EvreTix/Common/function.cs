/*
 * Replaces the current response with a small message page holding a title, the message and a back
 * link, then ends the request.
 */
using System.Web;

namespace EvreTix.Common
{
    /// <summary>
    /// 提示信息页
    /// </summary>
    public static class function
    {
        public static void WriteErrMsg(string msg)
        {
            // Without a url, the link goes back in the browser history.
            WriteErrMsg(msg, "javascript:history.back();");
        }

        public static void WriteErrMsg(string msg, string url)
        {
            WriteMsg("错误信息", msg, url);
        }

        public static void WriteSuccessMsg(string msg, string url)
        {
            WriteMsg("成功信息", msg, url);
        }

        private static void WriteMsg(string title, string msg, string url)
        {
            HttpResponse response = HttpContext.Current.Response;
            // Clear drops anything already buffered, so the message page is the only output.
            response.Clear();
            response.Write("<html><head><title>" + title + "</title></head><body><h3>" + title + "</h3><p>" + msg + "</p><a href=\"" + url + "\">返回</a></body></html>");
            // End stops the request, so page code after a WriteErrMsg or WriteSuccessMsg call does
            // not run.
            response.End();
        }
    }
}
