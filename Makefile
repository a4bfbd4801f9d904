deps:
	apt-get update
	DEBIAN_FRONTEND=noninteractive apt-get install -y mono-fastcgi-server4 mono-mcs nginx-light curl

run:
	fastcgi-mono-server4 /applications=/:$(CURDIR)/src /socket=tcp:127.0.0.1:9000 & \
	nginx -p $(CURDIR)/ -c nginx.conf -e stderr

test:
	bash test/page.sh

.PHONY: deps run test
