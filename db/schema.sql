create table JobMaster (ID varchar(20) primary key);
create table SaveSearchedJob (JobDesc varchar(500), JobID varchar(20), CanID varchar(20));
insert into JobMaster (ID) values ('JS001');
