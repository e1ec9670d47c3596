#!/usr/bin/env bash
# Stand-in for the printer: Debian's CUPS with a default queue "PO" whose device is a file, so
# every purchase order the program prints lands as a PDF at $PRINTER_OUT (/tmp/po.pdf if unset).
set -e
grep -q '^FileDevice Yes' /etc/cups/cups-files.conf || echo 'FileDevice Yes' >> /etc/cups/cups-files.conf
pkill -x cupsd && sleep 1 || true
cupsd
for i in $(seq 20); do lpstat -r >/dev/null 2>&1 && break; sleep 0.5; done
lpadmin -p PO -E -v "file://${PRINTER_OUT:-/tmp/po.pdf}" -m lsb/usr/cupsfilters/Generic-PDF_Printer-PDF.ppd
lpadmin -d PO
