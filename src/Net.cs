/*
 * Manages a TCP session to a device on port 23 and a separate UDP listener. Connect starts an
 * asynchronous connect, ConnectCallback starts a chain of reads, and each read goes to an optional
 * ASCII capture file and to DisplayMgr, which parses ESC control sequences into calls on the main
 * form. The three static events link the threads: a caller of Connect waits on eDevConnected, and
 * CloseSocket waits on eDisconnectedTcp and eDisconnected. UdpReceive starts its own read chain
 * that writes datagrams to the binary file and the bar graph until CloseBinFile closes the socket.
 */
using System;
using System.Net.Sockets;
using System.Net;
using System.Text;
using System.Threading;
using System.IO;
namespace Zenvato
{
public class Net
{
    /// <summary>
    /// Static, so shared by every Net instance; Connect resets all three before each attempt.
    /// </summary>
    public static ManualResetEvent eDevConnected = new ManualResetEvent(false);
    public static ManualResetEvent eDisconnected = new ManualResetEvent(false);
    public static ManualResetEvent eDisconnectedTcp = new ManualResetEvent(false);

    private Socket          client = null;

    public bool             bBlock;
    private bool            bClosing;
    /// <summary>
    /// Holds SocketState values cast to short; CloseSocket uses it to choose between an orderly
    /// shutdown and a direct close.
    /// </summary>
    public short            nState;
    public bool             bOpen;
    private Stream          st = null, sta = null;
    private bool            bStaOpen;
    private bool            bCaptureInput;
    private Socket          serverSocket;
    public long             lTotalBytes;
    public bool             bFormat;
    private bool            bFormatOld;
    public bool             bInControl;
    private int             nControlNdx;
    /// <summary>
    /// Holds the escape sequence being parsed, starting with the ESC byte; DisplayMgr drops
    /// sequences longer than 300 characters.
    /// </summary>
    private char[]          cControlData = new char[300];
    /// <summary>
    /// Linear screen index from the last cursor-position sequence, 82 cells per row; nPosMax keeps
    /// the highest value seen and is not reset in this class.
    /// </summary>
    public int              nPos;
    public int              nPosMax;
    private bool            bBgOpen;
    /// <summary>
    /// Shared UDP receive buffer, overwritten by each datagram before the next receive is posted.
    /// </summary>
    private byte[]          byteData = new byte[200000];
    private main            frmMain;

    public Net(main fMain){
            frmMain = fMain;
            nState = 0;
            bBgOpen = false;
            Console.WriteLine("Set form");
    }

    /// <summary>
    /// Returns at once; the outcome arrives in ConnectCallback, so callers wait on eDevConnected
    /// and then read nState. IPAddress.Parse throws on an unparsable address, which the catch turns
    /// into STATE_NOT_CONNECTED.
    /// </summary>
    public void Connect(String sIpAdd)
    {
        eDevConnected.Reset();
        eDisconnected.Reset();
        eDisconnectedTcp.Reset();
        bStaOpen = false;
        lTotalBytes = 0;
        nState = (short)SocketState.STATE_CONNECTING;
        try{
            IPEndPoint rEP = new IPEndPoint(IPAddress.Parse(sIpAdd), 23);
            Console.WriteLine("Attempting connection to device");
            // Create a TCP/IP socket; the one from an earlier connection is closed first.
            if (client != null)
                client.Close();
            client = new Socket(AddressFamily.InterNetwork,SocketType.Stream, ProtocolType.Tcp);
            // No-delay the close function:
            client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.DontLinger, true);
            // Connect to the remote endpoint.  
            client.BeginConnect(rEP,new AsyncCallback(ConnectCallback), client);
        }catch(Exception e){
            Console.WriteLine("ERROR");
            Console.WriteLine(e.ToString());
            nState = (short)SocketState.STATE_NOT_CONNECTED;
        }
    }


    /// <summary>
    /// Runs on a pool thread when the connect finishes. On success it starts in plain (unformatted)
    /// display mode, posts the first read and only then sets eDevConnected, so a woken waiter
    /// already sees STATE_SOCKET_OPEN. On a SocketException the event is still set, so waiters must
    /// check nState rather than assume success.
    /// </summary>
    private void ConnectCallback(IAsyncResult ar)
    {
        try{
            // Retrieve the socket from the state object.  
            Socket client = (Socket) ar.AsyncState;
            // Complete the connection.  
            client.EndConnect(ar);
            nState = (short)SocketState.STATE_SOCKET_OPEN;
            Console.WriteLine("Socket connected to {0}",client.RemoteEndPoint.ToString());
            bOpen = true;
            // Default is non formatted from device:
            bFormat = false;
            bFormatOld = false;
            bInControl = false;
            nControlNdx = 0;
            // Signal that the connection has been made.  
            Receive();
            // Set after Receive, so the read chain is running before the waiter continues.
            eDevConnected.Set();
        }catch(System.ObjectDisposedException e){
            // Raised when the socket is closed before the connect completes; eDevConnected is left
            // as it is here.
            Console.WriteLine("TCP socket closed: "+e.ToString());
        }
        catch(SocketException e){
            Console.WriteLine("ConnectCallback Error: " + e.ToString());
            // A refused or unanswered connect releases the waiter at once, as not connected.
            nState = (short)SocketState.STATE_NOT_CONNECTED;
            eDevConnected.Set();
        }

    }

    /// <summary>
    /// Blocking close. With an open socket it shuts down both directions, then waits up to 2
    /// seconds for ReceiveCallback to see the remote close. If that happened (bOpen false) it
    /// disconnects gracefully; otherwise it closes hard and signals eDisconnected itself. In both
    /// cases it then waits on eDisconnected, and nState ends as STATE_NOT_CONNECTED whenever client
    /// was non-null, even after an exception.
    /// </summary>
    public void CloseSocket()
    {
        Console.WriteLine("Closing client socket");
        if (client != null)
        {
            Console.WriteLine("Client not null");
            if (nState == (short)SocketState.STATE_SOCKET_OPEN)
            {
                try
                {
                    client.Shutdown(SocketShutdown.Both);
                    Console.WriteLine("Delay start");
                    // Released early when ReceiveCallback reads zero bytes and clears bOpen; after
                    // the timeout bOpen is usually still true.
                    eDisconnectedTcp.WaitOne(2000);
                    Console.WriteLine("Delay end");
                    if(!bOpen){
                        // The true argument asks for the socket to be reusable; DisconnectCallback
                        // sets eDisconnected when done.
                        client.BeginDisconnect(true, new AsyncCallback(DisconnectCallback), client);
                        Console.WriteLine("End begin disconnect");
                    }else{
                        Console.WriteLine("Half-open tcp connection, hard close socket now");
                        client.Close();
                        eDisconnected.Set();
                        bOpen = false;
                    }
                    // No timeout: it relies on DisconnectCallback or the hard-close branch above
                    // setting the event.
                    eDisconnected.WaitOne();
                    if(client.Connected){
                        Console.WriteLine("We're still connected");
                        frmMain.toolStripStatusLabel1.Text = "Connect Status: Connected";
                        frmMain.uploadFileToolStripMenuItem.Enabled = true;

                    }else{
                        Console.WriteLine("We're disconnected");
                        frmMain.toolStripStatusLabel1.Text = "Connect Status: Disconnected";
                    }
                }
                catch
                {
                    Console.WriteLine("ERROR: Socket closed");
                }
            }
            else
            {
                // A connecting or unconnected socket is closed without any waiting.
                client.Close();
            }
            nState = (short)SocketState.STATE_NOT_CONNECTED;
        }
        else
        {
            Console.WriteLine("Client is null");
        }

    }

    /// <summary>
    /// Completes BeginDisconnect from CloseSocket.
    /// </summary>
    private void DisconnectCallback(IAsyncResult ar) {  
        Socket client = (Socket)ar.AsyncState;
        // Complete the disconnection.  
        try{
            client.EndDisconnect(ar);        
        }catch(Exception e){
            Console.WriteLine("DisconnectCallback Error: " + e.ToString());
        }
        // Signal we are done, also after an error, so CloseSocket does not wait forever
        eDisconnected.Set();
    }
    /// <summary>
    /// One CliStateObject per connection; ReceiveCallback passes it on to each later read, so the
    /// buffer is reused.
    /// </summary>
    private void Receive()
    {
        try
        {
            // Create the state object.  
            Zenvato.CliStateObject state = new Zenvato.CliStateObject();
            state.workSocket = client;
            // Begin receiving the data  
            client.BeginReceive(state.buffer, 0, Zenvato.CliStateObject.BufferSize, SocketFlags.None,new AsyncCallback(ReceiveCallback), state);
            Console.WriteLine("Begin Receive called " + client.RemoteEndPoint.ToString());
        }
        catch (Exception e) {  
            Console.WriteLine(e.ToString());
        }
    }
    /// <summary>
    /// Each completed read goes to the capture file if one is open, then to DisplayMgr unless
    /// bBlock is set, and posts the next read with the same state. A zero-byte read means the
    /// remote closed: it sets eDisconnectedTcp for CloseSocket and ends the read chain. Any other
    /// error marks the link closed, resets the form's menu and status, and ends the chain too.
    /// </summary>
    private void ReceiveCallback(IAsyncResult ar)
    {
        try{
            // Retrieve the state object and the client socket   
            // from the asynchronous state object.  
            Zenvato.CliStateObject state = (Zenvato.CliStateObject) ar.AsyncState;
            Socket client = state.workSocket;

            // Read data from the remote device.  
            int bytesRead = client.EndReceive(ar);
            if (bytesRead > 0) {
                // Write to file if open.
                if(bStaOpen){
                    // The capture may be closed from the UI between the test and the write; the
                    // data is then only shown, and receiving goes on.
                    try{
                        sta.Write(state.buffer,0,bytesRead);
                    }catch(ObjectDisposedException){
                    }
                }
                // Are we updating screen?
                if(!bBlock){
                    DisplayMgr(state.buffer, bytesRead);
                }
                bOpen = true;
                // Get the rest of the data.  
                client.BeginReceive(state.buffer,0,Zenvato.CliStateObject.BufferSize,0, new AsyncCallback(ReceiveCallback), state);
            }
            else {
                // Remote side closed the connection.
                Console.WriteLine("Receive callback zero, closing connection");
                eDisconnectedTcp.Set();
                bOpen = false;

            }
        }catch (Exception e)
        {
            Console.WriteLine("ERROR: Receive Callback 101 " + e.ToString());
            bOpen = false;
            frmMain.toolStripStatusLabel1.Text = "Connect Status: Disconnected";
            frmMain.connectToolStripMenuItem.Text = "Connect";
            frmMain.uploadFileToolStripMenuItem.Enabled = false;

            // Releases anyone still waiting on the connect, for example after an early read
            // failure.
            eDevConnected.Set();
        }
    }
    /// <summary>
    /// A state machine whose mode (bFormat, bInControl, cControlData) persists across calls, so a
    /// sequence split over two reads continues. In plain mode bytes are only scanned for ESC (27);
    /// the whole buffer is appended as text afterwards. In formatted mode ESC starts a control
    /// sequence ending at 'H' (cursor position) or 'J' (erase), other bytes go to WriteCharCurrent,
    /// and CR or LF returns to plain mode.
    /// </summary>
    public void DisplayMgr(byte[] bytes, int nLen)
    {
        // Mode at the start of this buffer, used below to decide whether the buffer is plain text.
        bFormatOld = bFormat;
        for (int i = 0; i < nLen; i++)
        {
            if (bFormat)
            {
                if ((bytes[i] == 13) || (bytes[i] == 10))
                {
                    // After this reset bInControl is false, so the same CR or LF byte then falls
                    // through to WriteCharCurrent below.
                    bFormat = false;
                    bInControl = false;
                    frmMain.WriteFormatText(true);
                    Console.WriteLine("Ended format");
                }
                if (bInControl)
                {
                    if (nControlNdx >= cControlData.Length)
                    {
                        // Sequence too long for the control buffer, drop it
                        bInControl = false;
                        continue;
                    }
                    cControlData[nControlNdx] = Convert.ToChar(bytes[i]);
                    nControlNdx++;
                    // Any byte other than 'H' or 'J' stays in the sequence, including digits, '['
                    // and ';'.
                    if (bytes[i] == 'H')
                    {
                        // Get position control
                        WtPosBuf(cControlData, nControlNdx);
                        bInControl = false;
                    }else if(bytes[i]=='J'){
                        // Erase to end of screen
                        frmMain.ClearText();
                        bInControl = false;
                        frmMain.FillMainBuf();
                    }
                }
                else
                {
                    if(bytes[i] == 27)
                    {
                        bInControl = true;
                        nControlNdx = 0;
                        cControlData[nControlNdx] = Convert.ToChar(bytes[i]);
                        nControlNdx++;
                    }
                    else
                    {
                        frmMain.WriteCharCurrent(bytes[i]);
                    }
                }
            }
            else
            {
                // In plain mode an ESC switches to formatted mode and starts a control sequence,
                // as the ESC branch in formatted mode does.
                if (bytes[i] == 27)
                {
                    bFormat = true;
                    bInControl = true;
                    cControlData[0] = Convert.ToChar(bytes[i]);
                    nControlNdx = 1;
                    Console.WriteLine("Started format");
                }
            }
        }
        // Send to BG if open
        if(!bFormat && !bFormatOld){
            // Decide what to chop off for certain devices
            if(bBgOpen){
                // We don't want to process any carriage control. This is Scan data, bytes to display bar graph.
                Int16 nStart = 0;
                // This allows measurement data to be sent to BG screen
                // All other devices use back ground direct. Scan tel on the other hand
                // does not.
                if (frmMain.config.sDevice.Contains("DSA")){
                    // Do not process for BG
                    if(nLen > 80){
                        // For DSA devices the first 80 bytes are skipped; a buffer of 100 bytes
                        // sends bytes 80 to 99 (20 bytes) to the bar graph, and one of 80 or fewer
                        // sends nothing.
                        nStart = 80;
                        string s = System.Text.Encoding.ASCII.GetString(bytes,nStart,nLen - nStart);
                        frmMain.barGraph.ExtractStatus(s);
                    }
                }else{
                    // Other devices pass the whole buffer from offset 0.
                    string s = System.Text.Encoding.ASCII.GetString(bytes,nStart,nLen - nStart);
                    frmMain.barGraph.ExtractStatus(s);
                }
            }
            // Reached only when the buffer began and ended in plain mode; in a buffer that
            // switches mode partway, the plain bytes before the ESC are not passed to the form.
            frmMain.AppendText(System.Text.Encoding.ASCII.GetString(bytes, 0, nLen));
        }
        if (bFormat)
        {
            // Don't show any format characters
            frmMain.WriteFormatText(false);
        }

    }
    /// <summary>
    /// Parses ESC [ row ; col H with one- or two-digit numbers at fixed offsets: row from index 2,
    /// column from the two characters before the final one. Example "ESC[5;12H", nLen 7: index 4 is
    /// not ';' so the column is "12", index 3 is ';' so the row is "5", giving nRow 4, nCol 11 and
    /// nPos 4*82+11 = 339.
    /// </summary>
    public void WtPosBuf(char[] byRowCol, int nLen)
    {
        char[] byRow;
        char[] byCol;
        // Fewer than 4 characters cannot hold both fields; returning here leaves nPos unchanged.
        if (byRowCol == null || nLen < 4 || nLen > byRowCol.Length)
        {
            Console.WriteLine("ERROR: WtPosBuf invalid position sequence length " + nLen.ToString());
            return;
        }
        if (byRowCol[nLen - 3] == ';')
        {
            byCol = new char[1];
            byCol[0] = byRowCol[nLen - 2];
        }
        else
        {
            byCol = new char[2];
            byCol[0] = byRowCol[nLen - 3];
            byCol[1] = byRowCol[nLen - 2];
        }
        if(byRowCol[3] == ';')
        {
            byRow = new char[1];
            byRow[0] = byRowCol[2];
        }
        else
        {
            byRow = new char[2];
            byRow[0] = byRowCol[2];
            byRow[1] = byRowCol[3];
        }
        try
        {
            string sRow = new string(byRow);
            string sCol = new string(byCol);
            // Non-digit text makes Convert.ToInt16 throw; the catch below leaves nPos and nPosMax
            // unchanged.
            int nRow = Convert.ToInt16(sRow) - 1;
            int nCol = Convert.ToInt16(sCol) - 1;
            
            nPos = (nRow * 82) + nCol;
            if (nPos > nPosMax)
            {
                nPosMax = nPos;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("ERROR: WtPosBuf " + e.ToString());
        }
    }
    /// <summary>
    /// The local byteData hides the UDP buffer field. Outgoing text is copied to the ASCII capture
    /// only when it was opened with bCaptureInput true.
    /// </summary>
    public void Send(String data)
    {
        // Convert the string data to byte data using ASCII encoding.  
        byte[] byteData = Encoding.ASCII.GetBytes(data);
        if (bStaOpen && bCaptureInput)
        {
            sta.Write(byteData, 0, byteData.Length);
        }
        // Begin sending the data to the remote device.  
        client.BeginSend(byteData, 0, byteData.Length, 0, new AsyncCallback(SendCallback), client);
    }
    private void SendCallback(IAsyncResult ar) {  
        try {  
            // Retrieve the socket from the state object. 
            Socket client = (Socket) ar.AsyncState;
            // Complete sending the data to the remote device.  
            client.EndSend(ar);
        }catch (Exception e) {  
        Console.WriteLine(e.ToString());
        }

    }
    /// <summary>
    /// Binds a new UDP socket on all local interfaces at nPort and posts one receive into the
    /// shared buffer; UdpReceiveCallback posts each following receive. The six 50 ms sleeps make
    /// the call take about 300 ms before it returns.
    /// </summary>
    public void UdpReceive(UInt32 nPort)
    {
        try
        {
            Console.WriteLine("Start UdpReceive");
            bClosing = false;
            serverSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            Thread.Sleep(50);
            IPEndPoint ipeServer = new IPEndPoint(IPAddress.Any, (int)nPort);
            Thread.Sleep(50);
            serverSocket.Bind(ipeServer);
            Thread.Sleep(50);
            IPEndPoint ipeSender = new IPEndPoint(IPAddress.Any, 0);
            Thread.Sleep(50);
            //The epSender identifies the incoming clients
            EndPoint epSender = ipeSender;
            Thread.Sleep(50);
            Console.WriteLine("UDP Starting listening");
            // Start listening for incoming data
            serverSocket.BeginReceiveFrom(byteData, 0, 200000,
                SocketFlags.None, ref epSender, new AsyncCallback(UdpReceiveCallback), epSender);
            Thread.Sleep(50);
            Console.WriteLine("UDP Starting listening done");

        }
        catch (Exception ex)
        {
            Console.WriteLine("UdpReceive Error "+ex.ToString());
        }
    }
    /// <summary>
    /// For each datagram it adds the length to lTotalBytes, writes the bytes to the binary capture
    /// if open, forwards them to the bar graph when it is open, then posts the next receive. When
    /// CloseBinFile closes the socket, EndReceiveFrom throws ObjectDisposedException and the chain
    /// stops.
    /// </summary>
    public void UdpReceiveCallback(IAsyncResult ar)
    {
        Console.WriteLine("UdpReceiveCallback called ");
        try
        {
            if (!bClosing)
            {
                EndPoint remoteEP = new IPEndPoint(IPAddress.Any, 0);
                int bytesRead = serverSocket.EndReceiveFrom(ar, ref remoteEP);
                lTotalBytes += bytesRead;
                // CloseBinFile may null st from the UI thread, so it is read once.
                Stream stCapture = st;
                if (stCapture != null)
                {
                    stCapture.Write(byteData, 0, bytesRead);
                }
                if (bBgOpen)
                {
                    frmMain.barGraph.DisplayMgr(byteData, bytesRead, true);
                }
                // byteData is reused immediately, so every consumer above must have finished with
                // it before this call.
                serverSocket.BeginReceiveFrom(byteData, 0, 200000, SocketFlags.None, ref remoteEP, new AsyncCallback(UdpReceiveCallback), remoteEP);
            }
            else
            {
                Console.WriteLine("UdpReceiveCallback closing ");
            }
        }
        catch (System.ObjectDisposedException e)
        {
            Console.WriteLine("UDP socket closed: " + e.ToString());
        }
        catch (SocketException e)
        {
            Console.WriteLine("UdpReceiveCallback Error: " + e.ToString());
        }
    }
    /// <summary>
    /// Replaces any existing file at the path; returns false on any I/O failure and then leaves st
    /// unchanged.
    /// </summary>
    public bool CreateBinFile(string sFileName)
    {
        try
        {
            // Delete if it exists
            if(System.IO.File.Exists(sFileName)){
                System.IO.File.Delete(sFileName);
            }
            st = System.IO.File.Create(sFileName);
        }
        catch
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Also closes the UDP socket, which ends UdpReceiveCallback's chain, so UdpReceive must be
    /// called again to receive more.
    /// </summary>
    public void CloseBinFile()
    {
        if (st != null)
        {
            try
            {
                st.Close();
                st = null;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error closing binary file "+ex.ToString());
            }

        }
        if(serverSocket != null){
            serverSocket.Close();
        }
    }
    /// <summary>
    /// bStaOpen is cleared first, so ReceiveCallback stops writing while the file is replaced, and
    /// is set only after Create succeeds. The parameter goes into the field that decides whether
    /// Send also records outgoing text.
    /// </summary>
    public bool CreateAscFile(string sFileName, bool bCaptureInput)
    {
        bStaOpen = false;
        this.bCaptureInput = bCaptureInput;
        try
        {
            // Delete if exists
            if(System.IO.File.Exists(sFileName)){
                System.IO.File.Delete(sFileName);
            }
            sta = System.IO.File.Create(sFileName);
            bStaOpen = true;
        }
        catch
        {
            return false;
        }
        return true;
    }
    public void CloseAscFile()
    {
        if (sta != null)
        {
            try
            {
                // Cleared before Close so ReceiveCallback stops writing; a write already past its
                // check meets the ObjectDisposedException handler there.
                bStaOpen = false;
                sta.Close();
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Matches CallbackBarGraphOpenType; the stored flag decides whether DisplayMgr and
    /// UdpReceiveCallback send data to the bar graph.
    /// </summary>
    public void CallbackBarGraphOpen(bool bpOpen)
    {
        Console.WriteLine("Call back "+bpOpen.ToString());
        bBgOpen = bpOpen;
    }
}


}
