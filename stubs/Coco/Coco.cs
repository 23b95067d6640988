// A stand-in for the grammar compiler: no registry serves it, and a real scanner and parser
// generator would outgrow its callers. It checks a grammar's frame (COMPILER, PRODUCTIONS, END),
// warns of productions that nothing names, and writes empty partial Parser and Scanner classes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace at.quaralio.cyveto.Coco {

public class CharSet {}

public class Token {
	public string val; public int line, col;
	public Token (string val, int line, int col) { this.val = val; this.line = line; this.col = col; }
}

public class Scanner {
	public List<Token> tokens = new List<Token>(); // the last one is "" at the end of the file

	/// <summary>
	/// Reads the whole file at once and splits it by one regular expression, dropping comments;
	/// Coco/R's Scanner yields tokens one by one through Scan.
	/// </summary>
	public Scanner (string file) {
		string s = File.ReadAllText(file);
		int line = 1, lineStart = 0, pos = 0;
		foreach (Match m in Regex.Matches(s + " ", @"//[^\n]*|/\*[\s\S]*?\*/|\(\.[\s\S]*?\.\)|""(\\.|[^""\\\n])*""|'(\\.|[^'\\\n])*'|\w+|\S|\s$")) {
			for (; pos < m.Index; pos++) if (s[pos] == '\n') { line++; lineStart = pos + 1; }
			if (!m.Value.StartsWith("//") && !m.Value.StartsWith("/*")) tokens.Add(new Token(m.Value.Trim(), line, m.Index - lineStart + 1));
		}
	}
}

public class Parser {
	public TextWriter trace;
	public Tab tab;
	public DFA dfa;
	public ParserGen pgen;
	public Errors errors = new Errors();
	List<Token> t;

	public Parser (Scanner scanner) { t = scanner.tokens; }

	Token T (int i) { return t[Math.Min(i, t.Count - 1)]; }

	public void Parse () {
		if (T(0).val != "COMPILER") { errors.Add(new Error("COMPILER expected", T(0).line, T(0).col)); return; }
		string name = T(1).val;
		int i = 2;
		while (T(i).val != "PRODUCTIONS" && T(i).val != "") i++;
		List<Token> declared = new List<Token>();
		List<string> named = new List<string> { name };
		for (i++; T(i).val != "END" && T(i).val != ""; i++) {
			declared.Add(T(i));
			while (T(++i).val != "." && T(i).val != "") named.Add(T(i).val);
		}
		if (T(i + 1).val != name) errors.Add(new Error("name does not match grammar name", T(i + 1).line, T(i + 1).col));
		BitArray unreached = new BitArray(declared.Count, true), reached = new BitArray(declared.Count);
		for (int k = 0; k < declared.Count; k++) reached[k] = named.Contains(declared[k].val);
		Sets.Subtract(unreached, reached);
		for (int k = 0; k < declared.Count; k++)
			if (unreached[k]) errors.Add(new Warning(declared[k].val + " cannot be reached", declared[k].line, declared[k].col));
		if (errors.errorList.TrueForAll(e => e is Warning)) { pgen.WriteParser(); dfa.WriteScanner(); }
	}
}

public class Tab {
	public string srcName, nsName, outDir;

	/// <summary>
	/// The parser is ignored here, while Coco/R's Tab keeps it and takes its trace and errors.
	/// </summary>
	public Tab (Parser parser) {}

	// writes an empty partial class, in namespace ns where it is not null, into outDir
	public void Generate (string cls, string ns) {
		string code = "public partial class " + cls + " {}\n";
		if (ns != null) code = "namespace " + ns + " {\n" + code + "}\n";
		File.WriteAllText(Path.Combine(outDir, cls + ".Generated.cs"), "// generated from " + srcName + "\n" + code);
	}
}

public class DFA {
	public string nsName;
	Parser parser;
	public DFA (Parser parser) { this.parser = parser; }
	/// <summary>
	/// Writes just an empty partial class, not a scanner made from the Scanner.frame file as in
	/// Coco/R.
	/// </summary>
	public void WriteScanner () { parser.tab.Generate("Scanner", nsName); }
}

public class ParserGen {
	Parser parser;
	public ParserGen (Parser parser) { this.parser = parser; }
	public void WriteParser () { parser.tab.Generate("Parser", parser.tab.nsName); }
}

public class Errors {
	public TextWriter errorStream = Console.Out;
	public List<Error> errorList = new List<Error>();

	public void Add (Error e) {
		errorList.Add(e);
		errorStream.WriteLine("-- line {0} col {1}: {2}", e.Line, e.Column, e.Message);
	}
}

public class Error {
	public string Message; public int Line, Column;
	public Error (string message, int line, int column) { Message = message; Line = line; Column = column; }
}

public class Warning : Error {
	public Warning (string message, int line, int column) : base(message, line, column) {}
}

}
