/*
 * Reads an ErrorCode from a SOAP fault's detail element. It returns Undefined when the first child
 * is missing or is not named errorCode, Invalid when that child's text does not parse as an
 * ErrorCode, and the parsed value otherwise.
 */
using System;
using System.Web.Services.Protocols;

namespace BravaTro.Common
{
    public class ExceptionHelper
    {
        public static ErrorCode GetErrorCode(SoapException exc)
        {
            if (exc.Detail == null
                || !(exc.Detail.ChildNodes != null
                && exc.Detail.ChildNodes.Count >= 1
                && exc.Detail.ChildNodes[0].Name == "errorCode"))
            {
                return ErrorCode.Undefined;
            }

            try
            {
                return (ErrorCode)Enum.Parse(typeof(ErrorCode), exc.Detail.ChildNodes[0].InnerText);
            }
            catch
            {
                return ErrorCode.Invalid;
            }
        }
    }
}
