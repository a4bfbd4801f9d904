#!/usr/bin/env bash
# Tries each job of the page through nginx as a browser does; starts `make run` and stops it.
cd "$(dirname "$0")/.."
url='http://127.0.0.1:8080/CandidateIDExists.aspx?JobID='
setsid make run > /tmp/page-run.log 2>&1 &
run=$!
trap 'kill -- -$run' EXIT
for i in $(seq 90); do curl -sf "${url}7" > /dev/null && break; sleep 1; done
passed=0 failed=0
check() { # name, text expected, answer
    if grep -qF -- "$2" <<< "$3"; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAIL: $1"; fi
}
field() { sed -n "s/.*id=\"$1\" value=\"\([^\"]*\)\".*/\1/p" <<< "$2"; }
post() { # answer whose state is sent back, then curl's form fields
    curl -s "${url}${job:-7}" --data-urlencode "__VIEWSTATE=$(field __VIEWSTATE "$1")" \
        --data-urlencode "__EVENTVALIDATION=$(field __EVENTVALIDATION "$1")" "${@:2}"
}
save() { post "$page" --data-urlencode "txtCandidate=$1" -d btnAdminLogin.x=5 -d btnAdminLogin.y=5; }

check "JobID shown encoded" "save this Job( <font color=green><b>JobID:&lt;b&gt;7&lt;/b&gt;" "$(curl -s "${url}%3Cb%3E7%3C/b%3E")"
page=$(curl -s "${url}7")
check "empty ID" '>Please Enter User ID</span>' "$(save '')"
check "ID not starting with JS" '>Invalid User ID</span>' "$(save XY001)"
check "job saved" '>Job Saved Successfully</span>' "$(save JS001)"
check "job saved twice" '>You Have Already Saved This Job</span>' "$(save JS001)"
check "another job saved" '>Job Saved Successfully</span>' "$(job=8 save JS001)"
answer=$(save JS404)
check "unregistered ID" '>You Are Not Registered With Us</span>' "$answer"
check "registration link" '>Click Here For Registration</a>' "$answer"
check "link to registration" 'Location: /CandidateReg.aspx' \
    "$(post "$answer" -i -d __EVENTTARGET=LinkButton1 -d __EVENTARGUMENT=)"
check "hint script" 'function showhint(' "$(curl -s http://127.0.0.1:8080/jsclass/JobUpload.js)"
pkill -g $run -f SqlServer.exe
check "database stopped" 'font-weight:normal;">Snix_' "$(save JS001)"

echo "$passed passed, $failed failed"
[ $failed = 0 ]
