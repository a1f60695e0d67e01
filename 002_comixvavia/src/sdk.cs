/*
 * Static helpers for stream and byte-array conversion, file-type detection from leading bytes,
 * HTML-entity escaping of form text and its reverse, and two keyword filters for user text. Both
 * filters use the shared cos list of event-handler, tag and script words. UnBBS is for post
 * bodies: it breaks up each match with a random token and then escapes the text. RemoveErrorChar
 * is for titles: it deletes matches, brackets and quotes repeatedly until a pass changes nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;

using System.Security.Cryptography;
using System.Text.RegularExpressions;

/// <summary>
/// 全局公用函数。
/// </summary>
public class sdk
{
    /// <summary>
    /// 数据库字段尾部增加字符串
    /// </summary>
    public static string HFSuffix
    {
        get { return "_"; }
    }

    /// <summary>
    /// 文件格式
    /// </summary>
    public enum FileFormat
    {
        bmp, jpeg, gif, tiff, png,
        swf, flv, mp3, wav, wma, wmv, mid, avi, mpg, asf, rm, rmvb, mp4, ogg,
        rar, zip, z7,
        doc, docx, xls, xlsx, ppt,
        htm, html, txt,
        /// <summary>
        /// unknown is GetFormat's fallback; members such as mp3, xlsx or html have no signature
        /// check there and are never returned by it.
        /// </summary>
        unknown
    }


    #region Stream 与 bytes 互转
    /// <summary>
    /// Converts an array of Bytes to a Stream
    /// </summary>
    /// <param name="bytes"></param>
    /// <returns></returns>
    public static System.IO.Stream BytesToStream(byte[] bytes)
    {
        // The MemoryStream wraps the given array, so writes through the stream land in that array
        // and it cannot grow beyond it.
        System.IO.Stream stream = new System.IO.MemoryStream(bytes);
        return stream;
    }

    /// <summary>
    /// Converts a Stream to an array of Bytes
    /// </summary>
    /// <param name="stream"></param>
    /// <returns></returns>
    public static byte[] StreamToBytes(System.IO.Stream stream)
    {
        // The buffer is sized from Length, so the stream must be seekable. Reading loops because
        // Read may return fewer bytes than asked, and it stops early at end of stream, leaving any
        // remaining bytes zero.
        byte[] bytes = new byte[stream.Length];
        stream.Seek(0, System.IO.SeekOrigin.Begin);
        int read = 0, n;
        while (read < bytes.Length && (n = stream.Read(bytes, read, bytes.Length - read)) > 0) read += n;
        // 设置当前流的位置为流的开始 
        stream.Seek(0, System.IO.SeekOrigin.Begin);
        return bytes;
    }
    #endregion

    #region 判断文件格式(bytes)

    public static sdk.FileFormat GetFormat(byte[] bytes)
    {
        byte[] bmp = System.Text.Encoding.ASCII.GetBytes("BM");         // BMP 
        byte[] gif = System.Text.Encoding.ASCII.GetBytes("GIF");        // GIF 
        byte[] png = new byte[] { 137, 80, 78, 71 };                    // PNG 
        byte[] tiff = new byte[] { 73, 73, 42 };                        // TIFF 
        byte[] tiff2 = new byte[] { 77, 77, 42 };                       // TIFF 
        byte[] jpeg = new byte[] { 255, 216, 255, 224 };                // jpeg 
        byte[] jpeg2 = new byte[] { 255, 216, 255, 225 };               // jpg 
        byte[] rar = new byte[] { 82, 97, 114, 33, };
        byte[] zip = new byte[] { 80, 75, 3, 4 };
        byte[] doc = new byte[] { 208, 207, 17, 224, 161, 177, 26, 225 };

        // Signatures are tried in the order written and the first match wins. Take yields fewer
        // bytes when the input is shorter than a signature, so an empty or too-short array matches
        // nothing and returns unknown.
        if (rar.SequenceEqual(bytes.Take(rar.Length)))
            return sdk.FileFormat.rar;
        else if (zip.SequenceEqual(bytes.Take(zip.Length)))
            return sdk.FileFormat.zip;
        else if (bmp.SequenceEqual(bytes.Take(bmp.Length)))
            return sdk.FileFormat.bmp;
        else if (gif.SequenceEqual(bytes.Take(gif.Length)))
            return sdk.FileFormat.gif;
        else if (png.SequenceEqual(bytes.Take(png.Length)))
            return sdk.FileFormat.png;
        else if (tiff.SequenceEqual(bytes.Take(tiff.Length)))
            return sdk.FileFormat.tiff;
        else if (tiff2.SequenceEqual(bytes.Take(tiff2.Length)))
            return sdk.FileFormat.tiff;
        else if (jpeg.SequenceEqual(bytes.Take(jpeg.Length)))
            return sdk.FileFormat.jpeg;
        else if (jpeg2.SequenceEqual(bytes.Take(jpeg2.Length)))
            return sdk.FileFormat.jpeg;
        else if (doc.SequenceEqual(bytes.Take(doc.Length)))
            return sdk.FileFormat.doc;



        else
            return sdk.FileFormat.unknown;
    }
    #endregion

    #region 转换表单文本

    public static System.Collections.Specialized.NameValueCollection Form(System.Collections.Specialized.NameValueCollection param)
    {
        System.Collections.Specialized.NameValueCollection types = new System.Collections.Specialized.NameValueCollection();
        string val = "";
        string name;
        foreach (string t in param.AllKeys)
        {
            name = t;
            val = "";
            // Values of a repeated key arrive comma-joined from the indexer. Each value gets its
            // quotes and angle brackets turned into entities and is trimmed, and a key whose value
            // is null makes Replace throw.
            val = param[name].Replace("'", "&#39;").Replace("\"", "&quot;").Replace("<", "&lt;").Replace(">", "&gt;").Trim();
            types.Add(name, val);
        }
        return types;
    }

    public static string Form(string param)
    {
        // Unlike the collection overload, this one does not trim, and & is left unchanged.
        return param.Replace("'", "&#39;").Replace("\"", "&quot;").Replace("<", "&lt;").Replace(">", "&gt;");
    }

    /// <summary>
    /// 反转表单字符
    /// </summary>
    public static string UnHtml(string param)
    {
        // Undoes Form's four replacements in the same order; Form's trimming cannot be undone.
        return param.Replace("&#39;", "'").Replace("&quot;", "\"").Replace("&lt;", "<").Replace("&gt;", ">");
    }

    #endregion

    #region 加强提交文本过滤

    /// <summary>
    /// 不正确的标识符替换
    /// </summary>
    static IList<string> cos = new List<string>() 
    {"onclick","ondblclick","onmousedown","onmouseup","onmouseover","onmousemove","onmouseout",
        "onkeypress","onkeydown","onkeyup","onabort","onbeforeunload","onerror","onload","onmove","onresize",
        "onscroll","onstop","onunload","onblur","onchange","onfocus","onreset","onsubmit","onbounce","onfinish",
        "onstart","onbeforecopy","onbeforecut","onbeforeeditfocus","onbeforepaste","onbeforeupdate","oncontextmenu","oncopy",
        "oncut","ondrag","ondragdrop","ondragend","ondragenter","ondragleave","ondragover","ondragstart","ondrop","onlosecapture"
        ,"onpaste","onselect","onselectstart","onafterupdate","oncellchange","ondataavailable","ondatasetchanged"
        ,"ondatasetcomplete","onerrorupdate","onrowenter","onrowexit","onrowsdelete","onrowsinserted","onafterprint"
        ,"onbeforeprint","onfilterchange","onhelp","onpropertychange","onreadystatechange","fieldset","iframe","oninput","autofocus"
        , "document.", "input", "button", "script", "alert"
    
    };

    /// <summary>
    /// 附加防注入-用于发帖内容
    /// </summary>
    /// <param name="code"></param>
    /// <returns></returns>
    public static string UnBBS(string code)
    {
        // Each keyword is matched literally and case-insensitively via Regex.Escape. Every
        // occurrence of it is replaced with one space-padded 32-character hex GUID, drawn fresh
        // for each keyword, so for example "onclick=x" becomes " <guid> =x". Form then escapes
        // quotes and brackets in the result.
        if (string.IsNullOrEmpty(code)) return code;
        foreach (var s in cos)
        {
            code = Regex.Replace(code, Regex.Escape(s), " " +Guid.NewGuid().ToString().Replace("-","")+" ", RegexOptions.IgnoreCase);
        } 

        code = sdk.Form(code);
        return code;

    }
    /// <summary>
    /// 清理脚本字符串-用于标题
    /// </summary>
    public static string RemoveErrorChar(string code)
    {
        if (string.IsNullOrEmpty(code)) return code;
        // Lower-casing first lets the case-sensitive Replace calls catch any spelling, so the
        // returned title is always lower-case.
        code = code.ToLower();
        string prev;
        // Passes repeat until nothing changes, so a keyword rebuilt by a removal is also caught.
        // For example, "onclonclickick" loses its inner onclick in the first pass, which leaves
        // "onclick", and that goes in the second pass.
        do
        {
            prev = code;
            foreach (var s in cos)
            {
                code = code.Replace(s, "");
            }
            // Entity forms are removed along with the raw characters, so text already escaped by
            // Form loses its brackets and quotes too.
            code = code.Replace("<", "").Replace(">", "").Replace("&lt;", "").Replace("&gt;", "").Replace("'", "").Replace("&#39;", "").Replace("\"", "").Replace("&quot;", "");
        } while (code != prev);
        return code;
    }

    #endregion
}
