// The order is the order of the language columns in Resources/strings.
public enum LocLanguageType {
    English,
    BrazilianPortuguese,
    Russian,
    French,
    German,
    Italian,
    SpanishLatinAmerica
}
