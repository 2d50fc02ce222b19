#!/usr/bin/env bash
# Starts the platform stand-in (https://localhost:5443), then the stand-in site (http://localhost:5000).
# Once only: names the platform's hosts in /etc/hosts and makes and trusts the development certificate.
set -e
cd "$(dirname "$0")"
grep -q api.dev.localhost /etc/hosts || echo "127.0.0.1 api.dev.localhost manager.dev.localhost" >> /etc/hosts
[ -d ~/.aspnet/dev-certs/trust ] || dotnet dev-certs https --trust || true
export SSL_CERT_DIR=$HOME/.aspnet/dev-certs/trust:/usr/lib/ssl/certs
[ -d stubs/Platform/node_modules/mustache ] || npm install --prefix stubs/Platform --no-save mustache
trap 'kill 0' EXIT
dotnet run --project stubs/Platform &
dotnet run --project stubs/Site --urls http://localhost:5000
