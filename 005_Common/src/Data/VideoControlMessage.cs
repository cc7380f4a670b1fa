/*
 * Carries a control message: the sender id, the message text, and a type that is 0 from the
 * two-argument constructor and 1 from the three-argument one.
 */
namespace Common.Data
{
    public class VideoControlMessage
    {
        public VideoControlMessage(int id, string message)
        {
            this.id = id;
            this.message = message;
            this.type = 0;
        }
        public VideoControlMessage(int id, int type, string message)
        {
            this.id = id;
            this.message = message;
            this.type = 1;
        }
        public int id { get; set; }
        //消息内容
        public string message { get; set; }


        public int type { get; set; }
    }
}
