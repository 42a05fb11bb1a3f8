#!/usr/bin/env python3
"""Stand-in for the BrinoTra registration web service (Service.asmx, SOAP 1.1, namespace
http://schemas.brinotra.com/SPFAWS.xsd) and the web logger (logger/LoggerService.asmx), which
can't be reached here. It is not the real service: it holds no licences and no key, so it
refuses every registration (ResponseCode InvalidLicense, no License element), in the response
shape that MELRIREXWebServiceLogic (BrinoTra.Types ChallengeResponse/Reference.cs) reads. Logger posts
(WriteLogEntry) are appended to a file.

Start: python3 stubs/RegistrationService/registration_service.py [port] [logfile]
       (default port 8741, which the BrinoTra.Types settings BrinoTra_Types_ChallengeResponse_MELRIREXWebServiceLogic
       and IxteRo_WebLogger_LoggerLogicMain point at; default log file weblog.txt in the
       current folder)
"""
import sys
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from xml.sax.saxutils import escape

SOAP_ENV = "http://schemas.xmlsoap.org/soap/envelope/"
SPFAWS = "http://schemas.brinotra.com/SPFAWS.xsd"
LOGGER_NS = "http://tempuri.org/"
# operation name (also the wrapper element in soap:Body) -> element inside it that carries the request
REGISTRATION_OPERATIONS = {
    "RegisterUser": "RegisterUser",
    "RegisterUserVersion": "RegisterUserVersion",
    "RegisterUserVersionV4": "RegisterUserVersion",
}
LOG_FILE = "weblog.txt"


def envelope(body):
    return ('<?xml version="1.0" encoding="utf-8"?>'
            '<soap:Envelope xmlns:soap="%s"><soap:Body>%s</soap:Body></soap:Envelope>'
            % (SOAP_ENV, body)).encode("utf-8")


def fault(message):
    return envelope("<soap:Fault><faultcode>soap:Client</faultcode><faultstring>%s</faultstring>"
                    "</soap:Fault>" % escape(message))


def request_body(data, namespace, operation):
    """Returns the operation's wrapper element, the first child of soap:Body."""
    root = ET.fromstring(data)
    body = root.find("{%s}Body" % SOAP_ENV)
    if body is None or len(body) == 0:
        raise ValueError("no SOAP body")
    expected = "{%s}%s" % (namespace, operation)
    if body[0].tag != expected:
        raise ValueError("expected %s, got %s" % (expected, body[0].tag))
    return body[0]


def refuse_registration(operation, data):
    wrapper = request_body(data, SPFAWS, operation)
    request = wrapper.find("{%s}%s" % (SPFAWS, REGISTRATION_OPERATIONS[operation]))
    if request is None:
        raise ValueError("no %s element in %s" % (REGISTRATION_OPERATIONS[operation], operation))
    serial = request.findtext("{%s}SerialNumber" % SPFAWS) or ""
    mac = request.findtext("{%s}MacAddress" % SPFAWS) or ""
    version = request.findtext("{%s}Version" % SPFAWS)
    sys.stderr.write("registration refused: %s serial=%r mac=%r version=%r\n"
                     % (operation, serial, mac, version))
    return envelope('<%sResponse xmlns="%s"><RegisterUserResponse>'
                    '<ResponseCode>InvalidLicense</ResponseCode>'
                    '</RegisterUserResponse></%sResponse>' % (operation, SPFAWS, operation))


def write_log_entry(data):
    request = request_body(data, LOGGER_NS, "WriteLogEntry")
    line = request.findtext("{%s}line" % LOGGER_NS) or ""
    with open(LOG_FILE, "a", encoding="utf-8") as log:
        log.write(line.replace("\n", " ") + "\n")
    return envelope('<WriteLogEntryResponse xmlns="%s" />' % LOGGER_NS)


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def do_POST(self):
        data = self.rfile.read(int(self.headers.get("Content-Length", "0")))
        action = self.headers.get("SOAPAction", "").strip('"')
        operation = action.rsplit("/", 1)[-1]
        path = self.path.split("?", 1)[0].lower()
        try:
            if path.endswith("/service.asmx") and action == "%s/%s" % (SPFAWS, operation) \
                    and operation in REGISTRATION_OPERATIONS:
                status, answer = 200, refuse_registration(operation, data)
            elif path.endswith("/loggerservice.asmx") and action == LOGGER_NS + "WriteLogEntry":
                status, answer = 200, write_log_entry(data)
            else:
                status, answer = 500, fault("unknown operation %r at %s" % (action, self.path))
        except (ET.ParseError, ValueError) as error:
            status, answer = 500, fault(str(error))
        self.send_response(status)
        self.send_header("Content-Type", "text/xml; charset=utf-8")
        self.send_header("Content-Length", str(len(answer)))
        self.end_headers()
        self.wfile.write(answer)


def main():
    global LOG_FILE
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8741
    if len(sys.argv) > 2:
        LOG_FILE = sys.argv[2]
    server = ThreadingHTTPServer(("127.0.0.1", port), Handler)
    sys.stderr.write("registration/logger stand-in on http://127.0.0.1:%d/\n" % port)
    server.serve_forever()


if __name__ == "__main__":
    main()
