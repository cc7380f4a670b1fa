namespace ShowBox.Communication
{
    public class CommunicationUtil
    {
        public void initServerClient()
        {
           
        }
    }
}
