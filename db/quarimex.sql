-- Database quarimex$2013 for PostgreSQL 15: the tables, one function per stored procedure
-- that the pages call (same names, in schema "quarimex$2013"), and the seed data.
-- The consultation lists compare as text: an empty session value ('') finds nothing, as in SQL Server.
create schema "quarimex$2013";
set search_path = "quarimex$2013";
alter database "quarimex$2013" set search_path = "quarimex$2013";

create table reconocedor (nrec int primary key, nombre text, titulo text, carpeta text, infijo text);
create table modulo (nmod int primary key, nombre text, dflu text, norm text, man1 text, man2 text, man3 text);
create table usuario (nusr int primary key, usuario text unique, nombre text, clave text, cses text, nrec int, nmod int);
create table usrrec (nusr int, nrec int, primary key (nusr, nrec));
create table grupo (gcns int primary key, nmod int, nombre text);
-- a consultation of a group (nusr null) or a user's own version of one (nbase)
create table consulta (napl serial primary key, gcns int, nombre text, nusr int, nbase int);
create table pantalla (cmod text, scr text, body text, color text, primary key (cmod, scr));
create table arbol (id int primary key, nivel int, titulo text, pagina text, modulo text, x5 text, x6 text, tipo int, objeto text);

create function "dt_a$$_$ises"(p_user text, p_pass text) returns table (nusr int, nombre text, cses text, usuario text, nrec int, nmod int)
language sql as $f$
    update usuario u set cses = md5(random()::text) where u.usuario = p_user and u.clave = md5(p_pass)
    returning u.nusr, u.nombre, u.cses, u.usuario, u.nrec, u.nmod
$f$;
create function "dt_a$$_$ss"(p_nusr int) returns table (nombre text, cses text)
language sql as $f$ select nombre, cses from usuario where nusr = p_nusr $f$;
create function "dt_a$$_$dses"(p_nusr int) returns table (msg text)
language sql as $f$ update usuario set cses = null where nusr = p_nusr returning 'Sesion terminada: ' || nombre $f$;
create function "dt_a$$_$srec"(p_nrec int, p_nusr int) returns table (nrec int, nombre text, actual int)
language sql as $f$
    select r.nrec, r.nombre, (r.nrec = p_nrec)::int from reconocedor r join usrrec u on u.nrec = r.nrec
    where u.nusr = p_nusr order by r.nrec
$f$;
create function "dt_a$$_$smod"(p_nmod int, p_nusr int) returns table (nmod int, nombre text, actual int)
language sql as $f$ select nmod, nombre, (nmod = p_nmod)::int from modulo order by nmod $f$;
create function "dt_c$$_c$sgcns"(p_nmod int, p_nusr int) returns table (gcns int, nombre text)
language sql as $f$ select gcns, nombre from grupo where nmod = p_nmod order by gcns $f$;
create function "dt_t$_t$sdoc"(p_nmod int, p_clave text) returns table (dflu text, norm text, man1 text, man2 text, man3 text)
language sql as $f$ select dflu, norm, man1, man2, man3 from modulo where nmod = p_nmod $f$;
create function "dt_a$_a$m$scr001"(p_cmod text, p_clave text) returns table (body text, color text)
language sql as $f$ select body, color from pantalla where cmod = p_cmod and scr = 'm$scr001' $f$;
create function "dt_a$_a$f$scr002"(p_cmod text, p_clave text) returns table (body text, color text)
language sql as $f$ select body, color from pantalla where cmod = p_cmod and scr = 'f$scr002' $f$;
create function "dt_a$_a$f$scr003"(p_cmod text, p_clave text) returns table (body text, color text)
language sql as $f$ select body, color from pantalla where cmod = p_cmod and scr = 'f$scr003' $f$;
create function "dt_a$$_$selrec"(p_nrec int) returns table (carpeta text, infijo text)
language sql as $f$ select carpeta, infijo from reconocedor where nrec = p_nrec $f$;
create function "dt_c$$_c$cpycns"(p_nmod int, p_nusr int, p_gcns int) returns table (msg text)
language sql as $f$
    with nuevas as (
        insert into consulta (gcns, nombre, nusr, nbase)
        select c.gcns, c.nombre, p_nusr, c.napl from consulta c join grupo g on g.gcns = c.gcns
        where c.gcns = p_gcns and g.nmod = p_nmod and c.nusr is null
          and not exists (select 1 from consulta v where v.nusr = p_nusr and v.nbase = c.napl)
        returning napl)
    select 'Consultas copiadas: ' || count(*) from nuevas
$f$;
create function "dt_c$$_c$sconsult"(p_nmod text, p_nusr text, p_gcns text, p_vers int) returns table (napl int, nombre text)
language sql as $f$
    select c.napl, c.nombre from consulta c join grupo g on g.gcns = c.gcns
    where c.gcns::text = p_gcns and g.nmod::text = p_nmod and c.nusr is null order by c.napl
$f$;
create function "dt_c$$_c$sconsult_1"(p_nmod text, p_nusr text, p_gcns text, p_vers int) returns table (napl int, nombre text)
language sql as $f$
    select c.napl, c.nombre from consulta c join grupo g on g.gcns = c.gcns
    where c.gcns::text = p_gcns and g.nmod::text = p_nmod and c.nusr::text = p_nusr order by c.napl
$f$;
create function "dt_r$$_$$delver"(p_nmod int, p_nusr int, p_gcns int, p_napl int) returns table (msg text)
language sql as $f$
    with borradas as (delete from consulta where napl = p_napl and nusr = p_nusr and gcns = p_gcns returning napl)
    select 'Versiones borradas: ' || count(*) from borradas
$f$;
create function "dt_a$$_$recon"(p_nrec int) returns table (titulo text)
language sql as $f$ select titulo from reconocedor where nrec = p_nrec $f$;
create function "dt_a$$_$sis"() returns table (nombre text)
language sql as $f$ select 'Quarimex - Sistema de Informacion'::text $f$;
create function "dt_a$_z$zzsrec_base"(p_cmod text) returns table (nombre text)
language sql as $f$ select 'Reconocedores'::text $f$;
create function "dt_a$_z$zzsrec_no"(p_cmod text, p_nusr int) returns table (nrec int, nombre text, carpeta text, infijo text)
language sql as $f$
    select r.nrec, r.nombre, r.carpeta, r.infijo from reconocedor r join usrrec u on u.nrec = r.nrec
    where u.nusr = p_nusr order by r.nrec
$f$;
create function "dt_a$_z$zzseltree"(p_nusr int) returns setof arbol
language sql as $f$ select * from arbol order by id $f$;

insert into reconocedor values
    (1, 'Reportes', 'Reportes', 'cns', 'cns'),
    (2, 'Consultas', 'Consultas', 'cns', 'cns');
insert into modulo values
    (1, 'Ventas', 'ven_flujo.txt', 'ven_norma.txt', 'ven_manual1.txt', 'ven_manual2.txt', 'ven_manual3.txt'),
    (2, 'Compras', 'com_flujo.txt', 'com_norma.txt', 'com_manual1.txt', 'com_manual2.txt', 'com_manual3.txt');
insert into usuario values
    (1, 'pedro', 'Pedro', md5('pedro123'), null, 2, 1),
    (2, 'ana', 'Ana', md5('ana456'), null, 1, 2);
insert into usrrec values (1, 1), (1, 2), (2, 1), (2, 2);
insert into grupo values (1, 1, 'Ventas diarias'), (2, 1, 'Clientes'), (3, 2, 'Proveedores'), (4, 2, 'Ordenes de compra');
insert into consulta (gcns, nombre) values
    (1, 'Ventas por dia'), (1, 'Ventas por tienda'), (1, 'Ventas por producto'),
    (2, 'Clientes activos'), (2, 'Saldos de clientes'),
    (3, 'Proveedores por estado'), (3, 'Pagos a proveedores'),
    (4, 'Ordenes abiertas'), (4, 'Ordenes recibidas'), (4, 'Ordenes canceladas');
insert into pantalla values
    ('c$$', 'm$scr001', 'bgcolor="#E8EEF4"', 'LightSteelBlue'),
    ('c$$', 'f$scr002', 'bgcolor="#F4F8FC"', ''),
    ('c$$', 'f$scr003', 'bgcolor="#F4F8FC"', 'Navy');
insert into arbol values
    (1, 1, 'Consultas', '', 'cns', '', '', 1, 'Dat8'),
    (2, 2, 'Lista de consultas', 'apl', 'cns', '', '', 0, ''),
    (3, 2, 'Inicio', 'inifrm', 'cns', '', '', 0, ''),
    (4, 2, 'Acerca de', 'acer', 'cns', '', '', 0, ''),
    (5, 1, 'Operaciones', '', 'cns', '', '', 1, ''),
    (6, 2, 'Catalogos', '', 'cns', '', '', 1, 'cat'),
    (7, 3, 'Clientes', '', 'cns', '', '', 1, 'clientes');
