-- Schema of the Oracle tests (OracleTests.cs), made in database orm_oracle_test as role orm.
-- First the dictionary views go, so that every run shows the stand-in makes them again on Open.
DROP SCHEMA IF EXISTS oracle_dict CASCADE;
DROP TABLE IF EXISTS skill_note, emp_skill, emp, dept CASCADE;
CREATE TABLE dept (
    id integer CONSTRAINT pk_dept PRIMARY KEY, -- named otherwise than EMP.DEPT_ID, which refers to it
    name varchar(50) NOT NULL,
    budget numeric(12, 2),
    opened date);
CREATE TABLE emp (
    emp_id integer CONSTRAINT pk_emp PRIMARY KEY,
    dept_id integer NOT NULL CONSTRAINT fk_emp_dept REFERENCES dept,
    full_name varchar(40) NOT NULL,
    grade char(2),
    notes text,
    photo bytea,
    rating double precision,
    hired timestamp,
    active boolean,
    shift interval); -- INTERVAL, a type the writers don't list
CREATE TABLE emp_skill (
    emp_id integer CONSTRAINT fk_skill_emp REFERENCES emp,
    skill_code varchar(10),
    since date,
    CONSTRAINT pk_emp_skill PRIMARY KEY (emp_id, skill_code));
CREATE INDEX ix_skill_since ON emp_skill (since); -- an index besides the key
-- Its key lists the columns in another order than the key it refers to.
CREATE TABLE skill_note (
    note_id varchar(12) CONSTRAINT pk_skill_note PRIMARY KEY, -- a key of character type
    skill_code varchar(10) NOT NULL,
    emp_id integer NOT NULL,
    body varchar(200),
    CONSTRAINT fk_note_skill FOREIGN KEY (skill_code, emp_id) REFERENCES emp_skill (skill_code, emp_id));
