SQL = db/schema.sql

deps:
	apt-get update
	DEBIAN_FRONTEND=noninteractive apt-get install -y mono-fastcgi-server4 mono-mcs nginx-light curl libmono-sqlite4.0-cil

stubs/SqlServer.exe: stubs/SqlServer.cs
	mcs -r:Mono.Data.Sqlite -r:System.Data -out:$@ $<

run: stubs/SqlServer.exe
	mono stubs/SqlServer.exe $(SQL) & db=$$!; \
	fastcgi-mono-server4 /applications=/:$(CURDIR)/src /socket=tcp:127.0.0.1:9000 & web=$$!; \
	trap 'kill $$db $$web' EXIT; \
	nginx -p $(CURDIR)/ -c nginx.conf -e stderr

test:
	bash test/page.sh

.PHONY: deps run test
