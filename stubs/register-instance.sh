#!/bin/bash
# Stand-in for an installed instance, which the Windows installer would leave behind: registers
# version VERSION under install GUID GUID at INSTALL_DIR in Mono's machine registry (under
# $MONO_REGISTRY_PATH, where InstalledInstance.ReadInstalledInstancesFromRegistry reads), and lays
# out INSTALL_DIR/cet.runtime/bin with the built CETLauncher.exe and CETHelper.exe (when built) and
# the stand-in application CETLaunch.exe.
# usage: stubs/register-instance.sh VERSION GUID INSTALL_DIR
set -euo pipefail
version=$1 guid=$2 location=$3
key="${MONO_REGISTRY_PATH:-/etc/mono/registry}/LocalMachine/software/configura/cet/installedversions/${guid,,}"
mkdir -p "$key"
cat > "$key/values.xml" <<EOF
<values>
<value name="VersionID" type="string">$version</value>
<value name="InstallLocation" type="string">$location</value>
</values>
EOF
here=$(cd "$(dirname "$0")" && pwd)
bin="$location/cet.runtime/bin"
mkdir -p "$bin"
cp "$here/CETLaunch.exe" "$bin/"
for built in "$here/../CETHelper/bin/Debug/net48" "$here/../Mitavan.CETLauncher/bin/Debug/net48"; do
    if [ -d "$built" ]; then
        cp "$built"/*.exe "$built"/*.dll "$bin/"
    fi
done
