using System;
using System.IO;
using ComptaMetier.EDI;

// Crée le fichier EDI d'un DFA, comme le font les appelants de la bibliothèque.
// Usage : dotnet run --project example -- <fichier DFA> <année> <fichier EDI>
if (args.Length != 3 || !int.TryParse(args[1], out int iAnnee))
{
    Console.Error.WriteLine("Usage : dotnet run --project example -- <fichier DFA> <année> <fichier EDI>");
    return 2;
}

try
{
    new EDIParser(args[0], iAnnee).CreateEDIFromDFA(args[2]);
}
catch (Exception ex)
{
    Console.Error.WriteLine(ex.Message);
    return 1;
}

Console.WriteLine("Fichier EDI écrit : " + Path.GetFullPath(args[2]));
return 0;
