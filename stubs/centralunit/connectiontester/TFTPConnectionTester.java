// Stand-in for the central unit maker's connection tester (TFTPConnectionTester.jar), which the program
// uploads to the unit and runs there (java -jar) before a factory reset. It checks the unit's way to the
// image server and prints one line per check, KEY=Y or KEY=N, in the order the program's rows have them;
// its exit status is 0 when every check passed. The hosts are the unit stand-in's settings in
// /etc/connectiontester.cf (INTERNET=host:port, NAME=a name to resolve, IMAGE_SERVER=host:port of the
// TFTP image server, IMAGE=the image file), all on this machine. Built into the program's output
// (ConnectionTester/TFTPConnectionTester.jar) by Prosoft.csproj.
import java.io.FileInputStream;
import java.net.*;
import java.nio.charset.StandardCharsets;
import java.util.Collections;
import java.util.Properties;

public class TFTPConnectionTester {
    static boolean allPassed = true;

    public static void main(String[] args) throws Exception {
        Properties cf = new Properties();
        try (FileInputStream in = new FileInputStream(args.length > 0 ? args[0] : "/etc/connectiontester.cf")) { cf.load(in); }
        String[] internet = cf.getProperty("INTERNET").split(":");
        String[] server = cf.getProperty("IMAGE_SERVER").split(":");
        report("INET_ADDR", hasAddress());
        report("INET_PING", reachable(internet[0]));
        report("INET_CONN", connects(internet[0], Integer.parseInt(internet[1])));
        report("INET_NAME", resolves(cf.getProperty("NAME")));
        report("SERV_PING", reachable(server[0]));
        long size = fetch(server[0], Integer.parseInt(server[1]), cf.getProperty("IMAGE"));
        report("TFTP_CONN", size >= -1);
        report("TFTP_FILE", size > 0);
        System.exit(allPassed ? 0 : 1);
    }

    static void report(String key, boolean ok) {
        allPassed &= ok;
        System.out.println(key + "=" + (ok ? "Y" : "N"));
        System.out.flush();
    }

    static boolean hasAddress() {
        try {
            for (NetworkInterface ni : Collections.list(NetworkInterface.getNetworkInterfaces()))
                if (ni.isUp() && !ni.isLoopback())
                    for (InetAddress a : Collections.list(ni.getInetAddresses()))
                        if (a instanceof Inet4Address) return true;
        } catch (Exception e) { }
        return false;
    }

    static boolean reachable(String host) {
        try { return InetAddress.getByName(host).isReachable(3000); } catch (Exception e) { return false; }
    }

    static boolean connects(String host, int port) {
        try (Socket s = new Socket()) { s.connect(new InetSocketAddress(host, port), 3000); return true; } catch (Exception e) { return false; }
    }

    static boolean resolves(String name) {
        try { InetAddress.getByName(name); return true; } catch (Exception e) { return false; }
    }

    // A TFTP read of the image (RFC 1350): the bytes received, -1 when the server answered with an
    // error, -2 when it did not answer.
    static long fetch(String host, int port, String file) {
        try (DatagramSocket socket = new DatagramSocket()) {
            socket.setSoTimeout(3000);
            byte[] name = file.getBytes(StandardCharsets.US_ASCII);
            byte[] rrq = new byte[name.length + 9];
            rrq[1] = 1;
            System.arraycopy(name, 0, rrq, 2, name.length);
            System.arraycopy("octet".getBytes(StandardCharsets.US_ASCII), 0, rrq, name.length + 3, 5);
            socket.send(new DatagramPacket(rrq, rrq.length, InetAddress.getByName(host), port));
            long size = 0;
            for (int block = 1; ; block++) {
                DatagramPacket data = new DatagramPacket(new byte[516], 516);
                socket.receive(data);
                byte[] b = data.getData();
                if (b[1] == 5) return -1;
                if (b[1] != 3 || ((b[2] & 0xFF) << 8 | (b[3] & 0xFF)) != (block & 0xFFFF)) return -2;
                size += data.getLength() - 4;
                byte[] ack = { 0, 4, b[2], b[3] };
                socket.send(new DatagramPacket(ack, 4, data.getSocketAddress()));
                if (data.getLength() < 516) return size;
            }
        } catch (Exception e) {
            return -2;
        }
    }
}
