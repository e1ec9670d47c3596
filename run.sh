#!/usr/bin/env bash
# ./run.sh test   installs what is missing, starts the services, builds and runs the tests
# ./run.sh start  installs what is missing, starts the services, builds and starts the program
# ./run.sh services  only installs and starts: PostgreSQL, Xvfb (when no DISPLAY), the printer stand-in
set -euo pipefail
cd "$(dirname "$0")"
pkgs="mono-complete libgdiplus xvfb postgresql cups cups-filters poppler-utils"
dpkg -s $pkgs >/dev/null 2>&1 || { apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $pkgs >/dev/null; }
pg_lsclusters -h | while read -r version cluster port status rest; do
  # a lock left by a postmaster that is gone (e.g. a machine restored from a snapshot) blocks the start
  [ "$status" = online ] || { rm -f "/var/run/postgresql/.s.PGSQL.$port.lock"; pg_ctlcluster "$version" "$cluster" start; }
done
su postgres -c "psql -qc \"ALTER USER postgres PASSWORD 'postgres'\""
if [ -z "${DISPLAY:-}" ]; then
  export DISPLAY=:99
  pgrep -x Xvfb >/dev/null || { rm -f /tmp/.X99-lock; Xvfb :99 -screen 0 1280x1024x24 >/dev/null 2>&1 & sleep 1; }
fi
bash stubs/printer.sh
case "${1:-test}" in
  test) dotnet test tests ;;
  start) dotnet build src && mono src/bin/Debug/net48/MobileAppManager.exe ;;
esac
