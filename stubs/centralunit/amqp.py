#!/usr/bin/python3
"""Stands in for the central unit's AMQP side of the remote connection (the communication library's TdsAmqpConnectionManager's
peer). Signs in to the broker as cu_<serial> with the password the program registered for the unit
in the cloud, reads what the program sends the installation (exchange X.<installation>.IN, routing
key <installation>.<unit>.<kind>.<device login>) and answers on X.<installation>.OUT to the reply key
the message names, in the form of the communication library's DirectAmqpMessageConverter (header "id;a;b", then one
value a line):
  p_handshake;<reply key>\n<protocol>\n<TDS>\n  ->  ackhandshake;<installation>;<unit>\n<protocol>\n
  kal;<reply key>\n                             ->  ackal;<installation>;<unit>\n
  request_tunnel                                ->  <installation>.<unit>.ack_request_tunnel
<unit> is the unit's number in the program's project, as the routing key gives it. On a tunnel
request (given UNIT_SSH_PORT and RELAY_KEY) the unit opens its reverse tunnel, once: ssh -R from a
free port of the relay (stubs/relay, 127.0.0.1:22, the settings' relay account, its key RELAY_KEY)
to its own SSH side (stubs/centralunit/start on 127.0.0.1:UNIT_SSH_PORT), posts the tunnel to the
cloud as the unit (cu_<serial>, PASSWORD; POST <CentralUnit>ssh_tunnel/ on CloudServerUrl), then acks.
Every message received is printed on stdout as "<routing key> <body>" (DoIP frames in hex, unanswered).
Needs python3-pika (stubs/amqp/start installs it).

  /usr/bin/python3 amqp.py SERIAL PASSWORD INSTALLATION_ID [UNIT_SSH_PORT RELAY_KEY]
"""
import base64, ctypes, json, os, re, signal, socket, subprocess, sys, time, urllib.request
import pika

serial, password, installation = sys.argv[1:4]
unit_port, relay_key = (int(sys.argv[4]), sys.argv[5]) if len(sys.argv) > 5 else (None, None)
config = os.path.join(os.path.dirname(os.path.abspath(__file__)), '../../src/be/cyladex/prosoft/App.config')
settings = dict(re.findall(r'key="([^"]*)" value="([^"]*)"', open(config).read()))
tunnel = {}

connection = pika.BlockingConnection(pika.ConnectionParameters(
    settings['AmqpServerAdress'], int(settings['AmqpServerPort']), settings['AmqpVirtualHost'],
    pika.PlainCredentials('cu_%s' % serial, password)))
channel = connection.channel()
queue = 'Q.cu_%s_%d' % (serial, os.getpid())
channel.queue_declare(queue, exclusive=True, auto_delete=True)
channel.queue_bind(queue, 'X.%s.IN' % installation, '%s.#' % installation)


def open_tunnel():
    """The reverse tunnel to the relay and its post to the cloud; the relay port it holds."""
    if 'port' not in tunnel:
        with socket.socket() as s:
            s.bind(('127.0.0.1', 0))
            port = s.getsockname()[1]
        tunnel['ssh'] = subprocess.Popen(['ssh', '-N', '-i', relay_key, '-o', 'BatchMode=yes', '-o', 'ExitOnForwardFailure=yes',
                                          '-o', 'StrictHostKeyChecking=no', '-o', 'UserKnownHostsFile=/dev/null', '-o', 'LogLevel=ERROR',
                                          '-R', '%d:127.0.0.1:%d' % (port, unit_port), '%s@127.0.0.1' % settings['SshRelayServerUserName']],
                                         stdin=subprocess.DEVNULL, stdout=subprocess.DEVNULL, stderr=subprocess.DEVNULL,
                                         preexec_fn=lambda: ctypes.CDLL(None).prctl(1, signal.SIGTERM))   # ends with this script
        for i in range(50):
            try:
                socket.create_connection(('127.0.0.1', port), 1).close()
                break
            except OSError:
                time.sleep(0.1)
        tunnel['port'] = port
    base = settings['CloudServerUrl']
    hello = urllib.request.urlopen(base + settings['CloudMetaResource'] + settings['CloudHelloResource'], timeout=10)
    token = re.search(r'XSRF-TOKEN=([^;]+)', hello.headers['Set-Cookie']).group(1)
    auth = base64.b64encode(('cu_%s:%s' % (serial, password)).encode()).decode()
    post = urllib.request.Request(base + settings['CloudCentralUnitResource'] + 'ssh_tunnel/',
                                  json.dumps(dict(sshTunnelHost='127.0.0.1', sshTunnelPort=tunnel['port'])).encode(),
                                  {'Authorization': 'Basic ' + auth, 'Content-Type': 'application/json',
                                   'X-XSRF-TOKEN': token, 'Cookie': 'XSRF-TOKEN=' + token}, method='POST')
    urllib.request.urlopen(post, timeout=10).read()


def received(ch, method, properties, body):
    words = method.routing_key.split('.')
    kind, unit = words[2], words[1]
    if kind in ('p_handshake', 'kal'):
        text = body.decode('latin-1')
        lines = [l for l in text.split('\n') if l]
        header = [h for h in lines[0].split(';') if h]
        print(method.routing_key, text.replace('\n', '\\n'), flush=True)
        if kind == 'p_handshake' and header[0] == 'p_handshake':
            answer = 'ackhandshake;%s;%s\n%s\n' % (installation, unit, lines[1] if len(lines) > 1 else '')
        elif kind == 'kal' and header[0] == 'kal':
            answer = 'ackal;%s;%s\n' % (installation, unit)
        else:
            return
        ch.basic_publish('X.%s.OUT' % installation, header[1], answer.encode('latin-1'))
    elif kind == 'request_tunnel' and relay_key:
        print(method.routing_key, body.decode('latin-1'), flush=True)
        open_tunnel()
        ch.basic_publish('X.%s.OUT' % installation, '%s.%s.ack_request_tunnel' % (installation, unit), body)
    else:
        print(method.routing_key, body.hex(), flush=True)


channel.basic_consume(queue, received, auto_ack=True)
print('central unit cu_%s on AMQP, installation %s' % (serial, installation), flush=True)
try:
    channel.start_consuming()
except KeyboardInterrupt:
    pass
finally:
    if 'ssh' in tunnel:
        tunnel['ssh'].kill()
