/*
 * Runs a TCP relay. The constructor listens on the given port and starts an accept thread, and
 * each accepted client gets its own receive thread. Every chunk read from any client is written
 * unchanged to all connected clients, the sender included. _clients is locked for adding, removing
 * and broadcasting, so a client cannot join or leave in the middle of a broadcast. UnLoaded stops
 * accepting and closes every client.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows;

namespace ShowBox.TCP
{
    class TcpListenerServer
    {

        public Dictionary<string, TcpClient> _clients = new Dictionary<string, TcpClient>();
        public TcpListener _listener = null;
        public bool _isAccept = true;

        public TcpListenerServer(int listenerPort)
        {

            // A port of 0 or less falls back to 6001.
            if (listenerPort <= 0) listenerPort = 6001;
            _listener = new TcpListener(IPAddress.Any, listenerPort);
            _listener.Start();
            //使用异常线程接受客户端连接
            Thread acceptThread = new Thread(AcceptClient);
            acceptThread.Start();

        }

        /// <summary>
        /// 接受客户端连接
        /// </summary>
        private void AcceptClient()
        {

            try
            {
                while (_isAccept)
                {
                    // Checking Pending keeps the loop out of a blocking AcceptTcpClient, so it
                    // notices _isAccept turning false within about a second.
                    if (_listener.Pending())
                    {
                        TcpClient _client = _listener.AcceptTcpClient();
                        // The endpoint text, ip and port, becomes the key. Dictionary.Add throws
                        // if the key is already present, and that exception leaves the accept loop
                        // through the catch below.
                        IPEndPoint ep = _client.Client.RemoteEndPoint as IPEndPoint;
                        //获取客户端标识，以标识为主键保存客户端列表
                        lock (_clients) _clients.Add(ep.ToString(), _client);
                        //开启线程接受指定客户端消息
                        Thread reciveThread = new Thread(ReciveMessage);
                        reciveThread.Start(_client);
                    }
                    else
                    {
                        //每隔1秒判断一次有无新请求到达
                        Thread.Sleep(1000);
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }

        }

        private void ReciveMessage(object obj)
        {
            TcpClient client = obj as TcpClient;
            IPEndPoint ep = null;
            NetworkStream ns = null;
            try
            {
                ep = client.Client.RemoteEndPoint as IPEndPoint;
                ns = client.GetStream();
                while (true)
                {
                    //循环实现 持续监听指定客户端消息
                    byte[] outBytes = new byte[1024];
                    int length = ns.Read(outBytes, 0, outBytes.Length);
                    if (length > 0)
                    {
                        //消息发送给客户端；连接与断开要等广播结束，写不进的客户端由它自己的接收线程关闭
                        lock (_clients)
                        {
                            foreach (KeyValuePair<string, TcpClient> outClient in _clients)
                            {
                                try
                                {
                                    NetworkStream streamTemp = outClient.Value.GetStream();
                                    // Only the bytes actually read are forwarded. There is no
                                    // framing, so a message split across reads is relayed as
                                    // separate pieces, in order.
                                    streamTemp.Write(outBytes, 0, length);
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
                    else
                    {
                        break;
                    }

                }
            }
            catch (Exception)
            {

            }
            finally
            {
                //尝试性的关闭连接
                ns?.Dispose();
                // Waits for any broadcast that holds the lock before freeing this client's slot.
                lock (_clients) _clients.Remove(ep.ToString());
                //关闭连接
                client.Close();
            }


        }

        public void UnLoaded()
        {
            try
            {
                // Clearing _isAccept ends the accept loop at its next check. Closing each client
                // makes its receive thread's Read fail, and that thread's finally removes it once
                // this lock is released.
                _isAccept = false;
                _listener.Stop();
                lock (_clients)
                {
                    foreach (TcpClient client in _clients.Values)
                    {
                        client.Close();
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("释放TcpClient异常:" + e.Message);
            }

        }

    }
}
