/*
 * Lists the CTcpXml message kinds; GetAttribute reads each member's MessageTypeAttribute as the
 * first one found, so a new member needs one.
 */
namespace TcpUtil
{
    /// <summary>
    /// CTcpXml 메시지의 종류
    /// </summary>
    public enum MessageType
    {
        [MessageType("", false, "OriginalSeq", "ResponseType")]
        Response,
        [MessageType("", false, "OriginalSeq", "ResponseType")]
        ResponseExecSql,
        [MessageType("", false, "OriginalSeq")]
        ResponseTest,
        [MessageType("", false)]
        RequestTest,
        [MessageType("", false, "Folder")]
        RequestTocForUpdate3,
        /// <summary>
        /// Only this kind sends a field, Toc, after the XML.
        /// </summary>
        [MessageType("Toc", false, "Toc")]
        ResponseTocForUpdate3,
        [MessageType("", false, "ErrMsg")]
        ResponseTocForUpdateFailed3,
        [MessageType("", false, "Folder", "FileName")]
        RequestFileForUpdate2
    }
}
