#!/usr/bin/python3
"""Stands in for the central unit's AMQP side of the remote connection (016 TdsAmqpConnectionManager's
peer). Signs in to the broker as cu_<serial> with the password the program registered for the unit
in the cloud, reads what the program sends the installation (exchange X.<installation>.IN, routing
key <installation>.<unit>.<kind>.<device login>) and answers on X.<installation>.OUT to the reply key
the message names, in the form of 016's DirectAmqpMessageConverter (header "id;a;b", then one
value a line):
  p_handshake;<reply key>\n<protocol>\n<TDS>\n  ->  ackhandshake;<installation>;<unit>\n<protocol>\n
  kal;<reply key>\n                             ->  ackal;<installation>;<unit>\n
<unit> is the unit's number in the program's project, as the routing key gives it. Every message
received is printed on stdout as "<routing key> <body>" (DoIP frames in hex, unanswered).
Needs python3-pika (stubs/amqp/start installs it).

  /usr/bin/python3 amqp.py SERIAL PASSWORD INSTALLATION_ID [App.config]
"""
import os, re, sys
import pika

serial, password, installation = sys.argv[1:4]
config = sys.argv[4] if len(sys.argv) > 4 else os.path.join(os.path.dirname(__file__), '../../007_becyladexprosoft/src/App.config')
settings = dict(re.findall(r'key="([^"]*)" value="([^"]*)"', open(config).read()))

connection = pika.BlockingConnection(pika.ConnectionParameters(
    settings['AmqpServerAdress'], int(settings['AmqpServerPort']), settings['AmqpVirtualHost'],
    pika.PlainCredentials('cu_%s' % serial, password)))
channel = connection.channel()
queue = 'Q.cu_%s_%d' % (serial, os.getpid())
channel.queue_declare(queue, exclusive=True, auto_delete=True)
channel.queue_bind(queue, 'X.%s.IN' % installation, '%s.#' % installation)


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
    else:
        print(method.routing_key, body.hex(), flush=True)


channel.basic_consume(queue, received, auto_ack=True)
print('central unit cu_%s on AMQP, installation %s' % (serial, installation), flush=True)
try:
    channel.start_consuming()
except KeyboardInterrupt:
    pass
