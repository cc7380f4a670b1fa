/*
 * Splits a control message code of the form prefix_id into a bare command and a target page id.
 * switchMessage picks the first listed prefix the code starts with and hands it to
 * switchMessageOne. switchMessageOne strips the prefix, reads the part after the first underscore
 * as the id and rebuilds the command. When no id above zero is found, the page id from the source
 * message is used instead.
 */
using System;

namespace Common.util
{
    /// <summary>
    /// 消息辅助工具
    /// </summary>
    public class MessageUtil
    {
        /// <summary>
        /// 切换信息
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static Model.dto.MessageDto switchMessage(Model.dto.MessageDto source)
        {
            Model.dto.MessageDto newMsg = new Model.dto.MessageDto();

            // Checks run in this order and stop at the first prefix the code starts with. Source
            // and its messageCode must not be null.
            if (source.messageCode.StartsWith("gotoPage"))
            {
                newMsg = switchMessageOne(source.messageCode, "gotoPage");
            }
            else if (source.messageCode.StartsWith("gotoVideoPosition"))
            {
                newMsg = switchMessageOne(source.messageCode, "gotoVideoPosition");
            }
            else if (source.messageCode.StartsWith("gotoVideo"))
            {
                newMsg = switchMessageOne(source.messageCode, "gotoVideo");
            }
            else if (source.messageCode.StartsWith("gotoPreviousVideo"))
            {
                newMsg = switchMessageOne(source.messageCode, "gotoPreviousVideo");
            }
            else if (source.messageCode.StartsWith("gotoNextVideo"))
            {
                newMsg = switchMessageOne(source.messageCode, "gotoNextVideo");
            }
            else if (source.messageCode.StartsWith("playVideo"))
            {
                newMsg = switchMessageOne(source.messageCode, "playVideo");
            }
            else if (source.messageCode.StartsWith("pauseVideo"))
            {
                newMsg = switchMessageOne(source.messageCode, "pauseVideo");
            }
            else if (source.messageCode.StartsWith("stopVideo"))
            {
                newMsg = switchMessageOne(source.messageCode, "stopVideo");
            }
            else if (source.messageCode.StartsWith("replayVideo"))
            {
                newMsg = switchMessageOne(source.messageCode, "replayVideo");
            }
            else if (source.messageCode.StartsWith("videoForward"))
            {
                newMsg = switchMessageOne(source.messageCode, "videoForward");
            }
            else if (source.messageCode.StartsWith("videoBack"))
            {
                newMsg = switchMessageOne(source.messageCode, "videoBack");
            }
            else if (source.messageCode.StartsWith("volumePlus"))
            {
                newMsg = switchMessageOne(source.messageCode, "volumePlus");
            }
            else if (source.messageCode.StartsWith("volumeMinus"))
            {
                newMsg = switchMessageOne(source.messageCode, "volumeMinus");
            }
            else if (source.messageCode.StartsWith("computerShutDown"))
            {
                newMsg = switchMessageOne(source.messageCode, "computerShutDown");
            }
            else if (source.messageCode.StartsWith("noAudio"))
            {
                newMsg = switchMessageOne(source.messageCode, "noAudio");
            }
            else if (source.messageCode.StartsWith("softShutDown"))
            {
                newMsg = switchMessageOne(source.messageCode, "softShutDown");
            }
            else if (source.messageCode.StartsWith("gotoPageDialog"))
            {
                newMsg = switchMessageOne(source.messageCode, "gotoPageDialog");
            }
            else if (source.messageCode.StartsWith("gotoPreviousImage"))
            {
                newMsg = switchMessageOne(source.messageCode, "gotoPreviousImage");
            }
            else if (source.messageCode.StartsWith("gotoNextImage"))
            {
                newMsg = switchMessageOne(source.messageCode, "gotoNextImage");
            }
            else if (source.messageCode.StartsWith("gotoPreviousPage"))
            {
                newMsg = switchMessageOne(source.messageCode, "gotoPreviousPage");
            }
            else if (source.messageCode.StartsWith("gotoNextPage"))
            {
                newMsg = switchMessageOne(source.messageCode, "gotoNextPage");
            }
            else if (source.messageCode.StartsWith("closePageDialog"))
            {
                newMsg = switchMessageOne(source.messageCode, "closePageDialog");
            }
            else if (source.messageCode.StartsWith("releaseScreenSaver"))
            {
                newMsg = switchMessageOne(source.messageCode, "releaseScreenSaver");
            }
            else if (source.messageCode.StartsWith("volumeUp"))
            {
                newMsg = switchMessageOne(source.messageCode, "volumeUp");
            }
            else if (source.messageCode.StartsWith("volumeDown"))
            {
                newMsg = switchMessageOne(source.messageCode, "volumeDown");
            }

            //如果分页控制ID小于等于0，则取消息配置里的页面ID
            if (!(newMsg.toScreenCfgId > 0))
            {
                // This also covers codes that match no prefix. They return a new MessageDto whose
                // messageCode is not copied from source, and only the page id is filled in from
                // source.
                newMsg.toScreenCfgId = source.toScreenCfgId;
            }

            return newMsg;
        }

        /// <summary>
        /// 切换信息
        /// </summary>
        /// <param name="messageCode"></param>
        /// <param name="pre"></param>
        /// <returns></returns>
        private static Model.dto.MessageDto switchMessageOne(string messageCode, string pre)
        {
            Model.dto.MessageDto newMsg = new Model.dto.MessageDto();
            // Zero means no id was found, which makes switchMessage fall back to the source's page
            // id.
            newMsg.toScreenCfgId = 0;
            newMsg.messageCode = messageCode;

            // Replace removes every occurrence of pre, not only the leading one.
            string tempStr = messageCode.Replace(pre, "");

            //gotoVideo_{id}
            string[] tempStrs = tempStr.Split('_');

            // Example: gotoVideo_12 becomes _12 and splits into ["", "12"], so "12" goes to
            // DataUtil.ToInt for the id and the code is gotoVideo. playVideo becomes an empty
            // string, splits into one part, and stays playVideo with id 0.
            if (tempStrs.Length >= 2)
            {
                // Only the second part is read as the id, and parts after a second underscore are
                // dropped.
                newMsg.toScreenCfgId = DataUtil.ToInt(tempStrs[1]);
                // Text between the prefix and the underscore is kept. For example,
                // gotoPageDialog_5 matched by gotoPage leaves Dialog_5, which gives the code
                // gotoPageDialog with the id taken from "5".
                newMsg.messageCode = pre + tempStrs[0];
            }

            return newMsg;
        }

    }

}
