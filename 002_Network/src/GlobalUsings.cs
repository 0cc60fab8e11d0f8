// Print and Core.Print are one class: the global name reaches Core.Print.
global using Print = Core.Print;
global using LinqTools;
