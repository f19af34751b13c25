#!/usr/bin/env bash
# Build step: Debian's aapt compiles the app's Android resources (src/OrderClient_New/Resources, the manifest)
# and the R ids it gives become the C# class OrderClient_New.Resource, with the layout names the code uses.
# Usage: make-resource.sh <output folder>; writes <out>/Resource.designer.cs and the lower-case layouts in
# <out>/res/layout, which the app assembly embeds for the Android stand-in to inflate.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
app="$here/src/OrderClient_New"
out=$1
rm -rf "$out/res"
mkdir -p "$out/res/layout"
for f in "$app"/Resources/layout/*.xml; do
  cp "$f" "$out/res/layout/$(basename "$f" | tr 'A-Z' 'a-z')"
done
aapt package -f -m -J "$out" --output-text-symbols "$out" -M "$app/Properties/AndroidManifest.xml" \
  -S "$out/res" -I /usr/share/android-framework-res/framework-res.apk
names=$(for f in "$app"/Resources/layout/*.xml; do basename "$f" .xml; done)
{
  echo "// Generated at build by make-resource.sh from aapt's R ids. Do not edit."
  echo "namespace OrderClient_New"
  echo "{"
  echo "  public partial class Resource"
  echo "  {"
  for kind in id layout; do
    class=$([ $kind = id ] && echo Id || echo Layout)
    echo "    public partial class $class"
    echo "    {"
    grep "^int $kind " "$out/R.txt" | while read -r _ _ name value; do
      if [ $kind = layout ]; then name=$(echo "$names" | grep -ix "$name"); fi
      echo "      public const int $name = $value;"
    done
    echo "    }"
  done
  echo "  }"
  echo "}"
} > "$out/Resource.designer.cs"
