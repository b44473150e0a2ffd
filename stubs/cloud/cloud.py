#!/usr/bin/env python3
"""Stands in for the cloud REST server that the program's classes/cloud/rest clients call: users, devices,
installations (central units, installation users and groups), channels, SSH relay servers and
service subscriptions, kept in memory. Basic authentication with a challenge (the clients send
their credentials after a 401), XSRF-TOKEN cookie / X-XSRF-TOKEN header on changing calls, and
error bodies {timestamp,status,error,message,path} as IRestResponseEx.Validate reads them.

  python3 cloud.py PORT [--seed FILE.json] [--user EMAIL:PASSWORD]... [--relay HOST=KEY.pub[,KEY.pub]]...
                        [--settings App.config] [--amqp http://ADMIN:PASSWORD@127.0.0.1:15672/VHOST]

The seed file holds what the cloud knows before the program calls it:
  {"users": [{"email", "password", "firstName", "surName", "language",
              "subscriptions": [{"serviceName", "duration" (ms)}]}],   (services the user's new installations get)
   "centralUnits": [{"serialNumber", "connected", "sshTunnelHost", "sshTunnelPort", "jprosoftVersion"}],
   (what units told the cloud themselves)
   "relayServers": [{"hostname", "keys": ["/etc/ssh/ssh_host_rsa_key.pub", ...]}],
   "services": [{"serviceName", "systemRequirements": [...]}]}
A relay's fingerprints are the MD5 of its host keys, as SSH.NET reports them. Resource paths are
the program's settings (Cloud*Resource in App.config); --settings reads them from a config file.

The central unit's own side (the unit stand-in calls it; the program does not): once the program has
added the unit to an installation, the unit signs in as cu_<serial> with the password the program
registered for it and posts its reverse tunnel, POST <CentralUnit>ssh_tunnel/ {"sshTunnelHost",
"sshTunnelPort"[, "jprosoftVersion"]} (XSRF token as above); from then on it counts as connected.

With --amqp the stand-in keeps the AMQP broker (RabbitMQ's management API) in step after every change,
as the cloud registers devices for AMQP: per installation with a channel or a unit the topic exchanges
X.<id>.IN (program to unit) and X.<id>.OUT (unit to program); a broker login per device
(ui_<tds>_<id>, its password) publishing to X.<id>.IN and reading X.<id>.OUT of its channels'
installations, with its queues Q.ui_<tds>_<pid>_<installation>_...; and per central unit
(cu_<serial>, its cloud password) the reverse, with its queues Q.cu_<serial>...
"""
import base64, hashlib, json, re, sys, threading, time, uuid, platform
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
import urllib.request
from urllib.parse import urlsplit, parse_qs, quote, unquote

PATHS = {'User': 'api/user/', 'Device': 'api/device/', 'Installation': 'api/installation/',
         'CentralUnit': 'api/central_unit/', 'CentralUnitStatus': 'status/', 'SshRelayServer': 'api/ssh_server/',
         'SshRelayServerFinger': 'finger/', 'ServiceSubscription': 'api/service/',
         'InstallationChannel': 'api/installation_channel/', 'Meta': 'api/meta/', 'Hello': 'hello/'}


class Store:
    def __init__(self):
        self.lock = threading.RLock()
        self.ids = {}
        self.users, self.devices, self.installations, self.channels = {}, {}, {}, {}
        self.known_units, self.relays, self.services, self.tokens = {}, [], [], set()
        self.broker = None
        self.plans = {}   # per user: the services its installations are subscribed to

    def next_id(self, kind):
        self.ids[kind] = self.ids.get(kind, 0) + 1
        return self.ids[kind]

    def add_user(self, u):
        uid = self.next_id('user')
        self.users[u['email']] = dict(userID=uid, email=u['email'], firstName=u.get('firstName', ''),
                                      surName=u.get('surName', ''), language=u.get('language', 'en'),
                                      proPending=False, proType=None, password=u['password'])
        self.plans[u['email']] = u.get('subscriptions', [])

    def add_relay(self, host, keyfiles):
        fp = {}
        for f in keyfiles:
            kind, blob = open(f).read().split()[:2]
            md5 = hashlib.md5(base64.b64decode(blob)).hexdigest()
            field = {'ssh-rsa': 'rsaFingerprint', 'ssh-dss': 'dsaFingerprint', 'ssh-ed25519': 'ed25519Fingerprint'}.get(kind, 'ecdsaFingerprint')
            fp[field] = ':'.join(md5[i:i + 2] for i in range(0, 32, 2))
        self.relays.append(dict(hostname=host, **fp))


class Broker:
    def __init__(self, url):
        u = urlsplit(url)
        self.base = '%s://%s:%d/api/' % (u.scheme, u.hostname, u.port)
        self.auth = 'Basic ' + base64.b64encode(('%s:%s' % (unquote(u.username), unquote(u.password))).encode()).decode()
        self.vhost = quote(unquote(u.path[1:]) or '/', safe='')
        self.logins = set()

    def call(self, method, path, body=None):
        data = json.dumps(body).encode() if body is not None else None
        request = urllib.request.Request(self.base + path, data, {'Authorization': self.auth, 'Content-Type': 'application/json'}, method=method)
        urllib.request.urlopen(request, timeout=10).read()

    def login(self, name, password, queues, read, write):
        self.call('PUT', 'users/' + quote(name, safe=''), dict(password=password, tags=''))
        self.call('PUT', 'permissions/%s/%s' % (self.vhost, quote(name, safe='')),
                  dict(configure='^%s$' % queues, read='^(%s|%s)$' % (queues, read), write='^(%s|%s)$' % (queues, write)))

    def sync(self, s):
        logins = {}
        for dev in s.devices.values():
            ids = '|'.join(str(i) for (i, d) in s.channels if d == dev['deviceID']) or 'none'
            name = 'ui_%s_%s' % (dev['tdsNumber'], dev['deviceID'])
            logins[name] = (dev['password'], r'Q\.ui_%s_\d+_(%s)_.*' % (dev['tdsNumber'], ids), r'X\.(%s)\.OUT' % ids, r'X\.(%s)\.IN' % ids)
        for inst in s.installations.values():
            iid = inst['installationID']
            if inst['centralUnits'] or any(i == iid for (i, d) in s.channels):
                for direction in ('IN', 'OUT'):
                    self.call('PUT', 'exchanges/%s/X.%s.%s' % (self.vhost, iid, direction), dict(type='topic', durable=True))
            for cu in inst['centralUnits']:
                logins['cu_%s' % cu['serialNumber']] = (cu['password'], r'Q\.cu_%s.*' % cu['serialNumber'], r'X\.%s\.IN' % iid, r'X\.%s\.OUT' % iid)
        logins = {name: login for name, login in logins.items() if login[0]}   # no password, no broker login
        for name, (password, queues, read, write) in logins.items():
            self.login(name, password, queues, read, write)
        for name in self.logins - set(logins):
            self.call('DELETE', 'users/' + quote(name, safe=''))
        self.logins = set(logins)


def unit_view(s, cu):
    known = s.known_units.get(cu['serialNumber'], {})
    return dict(cu, sshTunnelHost=known.get('sshTunnelHost'), sshTunnelPort=known.get('sshTunnelPort', 0),
                jprosoftVersion=known.get('jprosoftVersion'))


def public_user(u):
    return {k: v for k, v in u.items() if k != 'password'}


class Failure(Exception):
    def __init__(self, status, message, headers=()):
        self.status, self.message, self.headers = status, message, headers


class Handler(BaseHTTPRequestHandler):
    store = None
    protocol_version = 'HTTP/1.1'

    def log_message(self, *a):
        pass

    def do_GET(self): self.handle_call('GET')
    def do_POST(self): self.handle_call('POST')
    def do_DELETE(self): self.handle_call('DELETE')

    def cookies(self):
        return dict(p.strip().split('=', 1) for p in self.headers.get('Cookie', '').split(';') if '=' in p)

    def handle_call(self, method):
        url = urlsplit(self.path)
        path, query = url.path.lstrip('/'), parse_qs(url.query)
        length = int(self.headers.get('Content-Length') or 0)
        raw = self.rfile.read(length) if length else b''
        extra = []
        token = self.cookies().get('XSRF-TOKEN')
        try:
            with self.store.lock:
                if method != 'GET' and (token not in self.store.tokens or self.headers.get('X-XSRF-TOKEN') != token):
                    raise Failure(403, "Invalid CSRF Token '%s' was found on the request parameter '_csrf' or header 'X-XSRF-TOKEN'." % self.headers.get('X-XSRF-TOKEN'))
                if method == 'GET':   # every read hands out the token (the one it carried, if valid)
                    if token not in self.store.tokens:
                        token = str(uuid.uuid4())
                        self.store.tokens.add(token)
                    extra.append(('Set-Cookie', 'XSRF-TOKEN=%s; Path=/' % token))
                try:
                    body = json.loads(raw) if raw else None
                    status, result = route(self.store, method, path, query, body, self)
                    if method != 'GET' and self.store.broker:
                        self.store.broker.sync(self.store)
                except urllib.error.URLError as e:
                    raise Failure(502, 'AMQP broker: %s' % e)
                except (ValueError, KeyError, TypeError, AttributeError) as e:
                    raise Failure(400, 'Bad request: %r' % e)
            self.reply(status, result, extra)
        except Failure as f:
            self.reply(f.status, dict(timestamp=int(time.time() * 1000), status=f.status, error=self.responses[f.status][0],
                                      message=f.message, path='/' + path), extra + list(f.headers))

    def principal(self):
        """The signed-in user and, for a device login ui_<tds>_<id>, the device."""
        auth = self.headers.get('Authorization', '')
        if not auth.startswith('Basic '):
            raise Failure(401, 'Full authentication is required to access this resource', [('WWW-Authenticate', 'Basic realm="cloud"')])
        name, _, password = base64.b64decode(auth[6:]).decode('utf-8').partition(':')
        user = self.store.users.get(name)
        if user and user['password'] == password:
            return user, None
        m = re.fullmatch(r'ui_(\d+)_(\d+)', name)
        if m:
            dev = self.store.devices.get(int(m.group(2)))
            if dev and dev['tdsNumber'] == int(m.group(1)) and dev['password'] == password:
                return self.store.users[dev['user']['email']], dev
            raise Failure(401, 'No device with that authentication', [('WWW-Authenticate', 'Basic realm="cloud"')])
        raise Failure(401, 'Bad credentials', [('WWW-Authenticate', 'Basic realm="cloud"')])

    def unit(self):
        """A central unit: cu_<serial> with the password registered when it was added to an installation."""
        name, _, password = base64.b64decode(self.headers.get('Authorization', 'Basic ')[6:]).decode('utf-8').partition(':')
        m = re.fullmatch(r'cu_(\d+)', name)
        if m and any(cu['serialNumber'] == int(m.group(1)) and cu['password'] == password
                     for inst in self.store.installations.values() for cu in inst['centralUnits']):
            return int(m.group(1))
        raise Failure(401, 'Bad credentials', [('WWW-Authenticate', 'Basic realm="cloud"')])

    def reply(self, status, obj, headers):
        data = json.dumps(obj).encode()
        self.send_response(status)
        for h in headers:
            self.send_header(*h)
        self.send_header('Content-Type', 'application/json;charset=UTF-8')
        self.send_header('Content-Length', str(len(data)))
        self.end_headers()
        self.wfile.write(data)


def route(s, method, path, query, body, handler):
    P = PATHS
    if method == 'GET' and path == P['Meta'] + P['Hello']:
        return 200, dict(time=int(time.time() * 1000), os=platform.system())
    if path == P['CentralUnit'] + 'ssh_tunnel/' and method == 'POST':
        serial = handler.unit()
        s.known_units.setdefault(serial, {}).update(connected=True, sshTunnelHost=body['sshTunnelHost'],
                                                    sshTunnelPort=int(body['sshTunnelPort']))
        if body.get('jprosoftVersion'):
            s.known_units[serial]['jprosoftVersion'] = body['jprosoftVersion']
        return 200, s.known_units[serial]
    user, device = handler.principal()
    email = user['email']

    def visible(inst):
        return email in inst['roles']

    def installation(iid):
        inst = s.installations.get(iid)
        if inst is None or not visible(inst):
            raise Failure(404, 'No installation with that installationID')
        return inst

    def view(inst):
        out = {k: v for k, v in inst.items() if k not in ('roles', 'groups')}
        out['centralUnits'] = [unit_view(s, cu) for cu in inst['centralUnits']]
        out['users'] = [public_user(s.users[e]) for e in inst['roles']]
        return out

    def unit_of(uid):
        for inst in s.installations.values():
            for cu in inst['centralUnits']:
                if cu['centralUnitID'] == uid and visible(inst):
                    return cu
        raise Failure(404, 'No centralUnit with that centralUnitID')

    if path == P['User'] and method == 'GET':
        return 200, public_user(user)

    if path.startswith(P['Device']):
        rest = path[len(P['Device']):]
        if rest == '' and method == 'GET':
            return 200, [{k: v for k, v in d.items() if k != 'password'} for d in s.devices.values() if d['user']['email'] == email]
        if rest == '' and method == 'POST':
            did = s.next_id('device')
            s.devices[did] = dict(deviceID=did, name=body.get('name'), user=public_user(user), installations=[],
                                  tdsNumber=body.get('tdsNumber', 0), password=body.get('password'),
                                  machineIdentifier=body.get('machineIdentifier'))
            return 200, {k: v for k, v in s.devices[did].items() if k != 'password'}
        m = re.fullmatch(r'(\d+)/', rest)
        dev = s.devices.get(int(m.group(1))) if m else None
        if dev is None or dev['user']['email'] != email:
            raise Failure(404, 'No device with that deviceID')
        if method == 'DELETE':
            del s.devices[dev['deviceID']]
            for key in [k for k, c in s.channels.items() if c['device']['deviceID'] == dev['deviceID']]:
                del s.channels[key]
        return 200, {k: v for k, v in dev.items() if k != 'password'}

    if path.startswith(P['Installation']):
        rest = path[len(P['Installation']):]
        if rest == '' and method == 'GET':
            role = query.get('role', [None])[0]
            return 200, [view(i) for i in s.installations.values() if visible(i) and role in (None, i['roles'][email])]
        if rest == '' and method == 'POST':
            iid = s.next_id('installation')
            s.installations[iid] = dict(installationID=iid, name=body.get('name'), centralUnits=[], installationUsers=[],
                                        roles={email: 'si'}, groups=[], serviceSubscriptions=[
                dict(serviceSubscriptionID=s.next_id('subscription'), service=dict(serviceName=p['serviceName']),
                     activated=int(time.time() * 1000), duration=p.get('duration', 0)) for p in s.plans[email]])
            for cu in body.get('centralUnits') or []:
                add_unit(s, s.installations[iid], cu)
            return 200, view(s.installations[iid])
        if rest == 'serial' and method == 'GET':
            serial = int(query.get('serial', ['0'])[0])
            return 200, [view(i) for i in s.installations.values()
                         if visible(i) and any(cu['serialNumber'] == serial for cu in i['centralUnits'])]
        m = re.fullmatch(r'(\d+)/(central_unit/|installation_user/|installation_group/)?', rest)
        if not m:
            raise Failure(404, 'No handler for ' + path)
        inst, part = installation(int(m.group(1))), m.group(2)
        if part is None and method == 'GET':
            return 200, view(inst)
        if part is None and method == 'DELETE':
            del s.installations[inst['installationID']]
            for key in [k for k in s.channels if k[0] == inst['installationID']]:
                del s.channels[key]
            return 200, view(inst)
        if part == 'central_unit/' and method == 'POST':
            return 200, add_unit(s, inst, body)
        if part == 'central_unit/' and method == 'DELETE':
            for cu in inst['centralUnits']:
                if cu['centralUnitID'] == body.get('centralUnitID') or cu['serialNumber'] == body.get('serialNumber'):
                    inst['centralUnits'].remove(cu)
                    return 200, unit_view(s, cu)
            raise Failure(404, 'No centralUnit with that centralUnitID')
        if part == 'installation_user/' and method == 'GET':
            return 200, inst['installationUsers']
        if part == 'installation_user/' and method == 'POST':
            body['installationUserID'] = s.next_id('installationUser')
            body['installation'] = dict(installationID=inst['installationID'])
            linked = s.users.get((body.get('user') or {}).get('email'))
            if linked:
                body['user'] = public_user(linked)
                inst['roles'].setdefault(linked['email'], 'user')
            inst['installationUsers'].append(body)
            return 200, body
        if part == 'installation_group/' and method == 'GET':
            return 200, inst['groups']
        if part == 'installation_group/' and method == 'POST':
            body['installationGroupID'] = s.next_id('installationGroup')
            body['installation'] = dict(installationID=inst['installationID'])
            inst['groups'].append(body)
            return 200, body

    if path.startswith(P['CentralUnit']):
        rest = path[len(P['CentralUnit']):]
        if rest == '' and method == 'GET':
            return 200, [unit_view(s, cu) for i in s.installations.values() if visible(i) for cu in i['centralUnits']]
        m = re.fullmatch(r'(\d+)/(ssh_tunnel/|%s)?' % re.escape(P['CentralUnitStatus']), rest)
        if m:
            cu = unit_of(int(m.group(1)))
            known = s.known_units.setdefault(cu['serialNumber'], {})
            if m.group(2) is None and method == 'GET':
                return 200, unit_view(s, cu)
            if m.group(2) == P['CentralUnitStatus'] and method == 'GET':
                return 200, dict(connected=bool(known.get('connected')))
            if m.group(2) == 'ssh_tunnel/' and method == 'DELETE':
                known.pop('sshTunnelHost', None), known.pop('sshTunnelPort', None)
                return 200, unit_view(s, cu)

    if path == P['SshRelayServer'] + P['SshRelayServerFinger'] and method == 'GET':
        return 200, s.relays

    if path == P['ServiceSubscription'] and method == 'GET':
        return 200, s.services

    if path.startswith(P['InstallationChannel']):
        rest = path[len(P['InstallationChannel']):]
        if device is None and rest != '':
            raise Failure(403, 'Installation channels belong to a device login')
        if rest == '' and method == 'GET':
            return 200, [c for c in s.channels.values() if device and c['device']['deviceID'] == device['deviceID']]
        if rest == '' and method == 'POST':
            inst = installation(int(body['installation']['installationID']))
            key = (inst['installationID'], device['deviceID'])
            if key not in s.channels:
                s.channels[key] = dict(channelInfoID=s.next_id('channel'), installation=view(inst),
                                       device={k: v for k, v in device.items() if k != 'password'})
            return 200, s.channels[key]
        m = re.fullmatch(r'(\d+)/', rest)
        if m and method == 'GET':
            channel = s.channels.get((int(m.group(1)), device['deviceID']))
            if channel is None:
                raise Failure(404, 'No installationChannel with that installationID and deviceID')
            return 200, channel

    raise Failure(404, 'No handler for %s %s' % (method, path))


def add_unit(s, inst, body):
    """A unit added to an installation; what the unit itself tells the cloud (unit_view) joins it."""
    serial = body.get('serialNumber')
    for cu in list(inst['centralUnits']):
        if cu['serialNumber'] == serial:
            inst['centralUnits'].remove(cu)
    cu = dict(centralUnitID=s.next_id('centralUnit'), idInProsoft=body.get('idInProsoft', 0), password=body.get('password'),
              serialNumber=serial, tdsNumber=body.get('tdsNumber', 0), installationID=inst['installationID'])
    inst['centralUnits'].append(cu)
    return unit_view(s, cu)


def main(argv):
    store = Store()
    port = int(argv[0])
    args = argv[1:]
    while args:
        opt, val = args[0], args[1]
        args = args[2:]
        if opt == '--seed':
            seed = json.load(open(val))
            for u in seed.get('users', []):
                store.add_user(u)
            for cu in seed.get('centralUnits', []):
                store.known_units[cu['serialNumber']] = cu
            for r in seed.get('relayServers', []):
                store.add_relay(r['hostname'], r['keys'])
            store.services.extend(seed.get('services', []))
        elif opt == '--user':
            email, _, password = val.partition(':')
            store.add_user(dict(email=email, password=password))
        elif opt == '--relay':
            host, _, keys = val.partition('=')
            store.add_relay(host, keys.split(','))
        elif opt == '--amqp':
            store.broker = Broker(val)
        elif opt == '--settings':
            for add in ET.parse(val).iter('add'):
                key = add.get('key', '')
                if key.startswith('Cloud') and key.endswith('Resource') and key[5:-8] in PATHS:
                    PATHS[key[5:-8]] = add.get('value')
    Handler.store = store
    server = ThreadingHTTPServer(('127.0.0.1', port), Handler)
    print('cloud stand-in on 127.0.0.1:%d' % server.server_address[1], flush=True)
    server.serve_forever()


if __name__ == '__main__':
    main(sys.argv[1:])
