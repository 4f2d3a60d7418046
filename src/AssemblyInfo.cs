using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// Les informations générales relatives à un assembly dépendent de l'ensemble
// d'attributs suivant. Changez les valeurs de ces attributs pour modifier les informations
// associées à un assembly.
[assembly: AssemblyTitle("Photo Dating")]
[assembly: AssemblyDescription("Permet de renommer des photographies en fonction de la date de prise avec messages d'erreurs")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("quareza")]
[assembly: AssemblyProduct("Photo Dating")]
[assembly: AssemblyCopyright("Créé par Jean Exemple")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

// L'affectation de la valeur false à ComVisible rend les types de cet assembly invisibles
// aux composants COM. Si vous avez besoin d'accéder à un type dans cet assembly à partir de
// COM, affectez la valeur true à l'attribut ComVisible pour ce type.
[assembly: ComVisible(false)]

// Les tests accèdent aux classes internes (Configuration, Dossier, Photo).
[assembly: InternalsVisibleTo("Photo_Dating.Tests")]

// Le GUID suivant est pour l'ID de la typelib si ce projet est exposé à COM
[assembly: Guid("4DAAE0D6-DC5E-4913-8901-DD7801F54A58")]

// Les informations de version pour un assembly se composent des quatre valeurs suivantes :
//
//      Version principale
//      Version secondaire 
//      Numéro de build
//      Révision
//
[assembly: AssemblyVersion("0.7.0.*")]
