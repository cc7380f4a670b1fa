using System.Collections.Generic;
using System.IO;
using Common;
using Common.Data;
using Common.MQ;
using Common.util;
using Model;
using Model.dto;
using Xunit;

namespace ShowBox.Tests
{
    public class CommonTests
    {
        [Theory]
        [InlineData("gotoPage_5", 9, "gotoPage", 5)]
        [InlineData("gotoVideoPosition12_3", 9, "gotoVideoPosition12", 3)]
        [InlineData("gotoVideo_7", 9, "gotoVideo", 7)]
        [InlineData("gotoPageDialog_4", 9, "gotoPageDialog", 4)]
        [InlineData("playVideo", 9, "playVideo", 9)]
        [InlineData("volumeUp_x", 9, "volumeUp", 9)]
        [InlineData("unknownCode_2", 9, null, 9)]
        public void switchMessage_prefix_id_and_fallback(string code, int sourceId, string expectedCode, int expectedId)
        {
            MessageDto result = MessageUtil.switchMessage(new MessageDto { messageCode = code, toScreenCfgId = sourceId });
            Assert.Equal((expectedCode, expectedId), (result.messageCode, result.toScreenCfgId));
        }

        [Fact]
        public void messageDto_with_dControl_roundTrips_as_json()
        {
            MessageDto dto = new MessageDto { toIp = "127.0.0.1", toPort = 6000, toScreenCfgId = 2, messageCode = "gotoPage",
                dControl = new DControl { id = 3, linkToPageId = 8, isDialogLink = true, content = "按钮" } };
            string json = SerializationUtil.objectToJsonString(dto);
            Assert.Contains("\"toScreenCfgId\":2", json);

            MessageDto back = SerializationUtil.jsonStringToObject<MessageDto>(json);
            Assert.Equal(("127.0.0.1", 6000, "gotoPage"), (back.toIp, back.toPort, back.messageCode));
            Assert.Equal((3, 8, true, "按钮"), (back.dControl.id, back.dControl.linkToPageId, back.dControl.isDialogLink, back.dControl.content));
            Assert.Null(SerializationUtil.jsonStringToObject<MessageDto>("{\"messageCode\":\"x\"}").dControl);
        }

        [Fact]
        public void mqServer_broadcasts_to_every_subscriber()
        {
            MqServer mqServer = new MqServer();
            List<string> received = new List<string>();
            mqServer.SendMsg(new VideoControlMessage(1, "nobody"));
            mqServer.sendMsgEvent += msg => received.Add("a:" + msg.message);
            mqServer.sendMsgEvent += msg => received.Add("b:" + msg.id);
            mqServer.SendMsg(new VideoControlMessage(7, 0, "playScroll"));
            Assert.Equal(new[] { "a:playScroll", "b:7" }, received);
        }

        [Fact]
        public void dataUtil_parses_or_gives_zero()
        {
            Assert.Equal((12, 0, 0), (DataUtil.ToInt("12"), DataUtil.ToInt("1a"), DataUtil.ToInt(null)));
            Assert.Equal((2.5, 0.0), (DataUtil.ToDouble(2.5.ToString()), DataUtil.ToDouble("x")));
            Assert.Equal((true, false, false), (DataUtil.isInt("-3"), DataUtil.isInt(""), DataUtil.isInt("99999999999")));
        }

        [Fact]
        public void notExistsShowDefault_needs_a_file()
        {
            string dir = Path.GetTempPath();
            string file = Path.GetTempFileName();
            Assert.Equal(file, FileUtil.notExistsShowDefault(file, "default"));
            Assert.Equal("default", FileUtil.notExistsShowDefault(dir, "default"));
            Assert.Equal("default", FileUtil.notExistsShowDefault(file + ".missing", "default"));
        }

        [Fact]
        public void str2HexByte_with_spaces_odd_length_and_bad_pair()
        {
            Assert.Equal(new byte[] { 0x01, 0xA0, 0xFF }, SerialPortUtil.str2HexByte("01 A0 ff"));
            Assert.Equal(new byte[] { 0xAB }, SerialPortUtil.str2HexByte("ABC"));
            Assert.Equal(new byte[] { 0x12, 0x00, 0x00 }, SerialPortUtil.str2HexByte("12zz34"));
        }

        [Fact]
        public void regCode_depends_on_every_cfg2_field()
        {
            Cfg2 cfg2 = new Cfg2 { sd = 20000, cd = 20000, ld = 20000 + Params.freeDays, rg1 = "0123456789abcdef0123456789abcdef" };
            string code = RegCodeUtil.generateValidateCode(cfg2);
            Assert.Equal(32, code.Length);
            Assert.Equal(code, RegCodeUtil.generateValidateCode(new Cfg2 { sd = 20000, cd = 20000, ld = cfg2.ld, rg1 = cfg2.rg1 }));
            cfg2.ld += 1;
            Assert.NotEqual(code, RegCodeUtil.generateValidateCode(cfg2));
        }

        [Fact]
        public void encryption_roundTrip()
        {
            string encoded = EncryptionUtil.encode("展览 showbox");
            Assert.Matches("^[0-9A-F]+$", encoded);
            Assert.Equal("展览 showbox", EncryptionUtil.decode(encoded));
            Assert.NotEqual("展览 showbox", EncryptionUtil.decode(encoded, "22002200"));
        }
    }
}
