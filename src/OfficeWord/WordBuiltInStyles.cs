/*
 * Translates a Word built-in style name into its negative integer style ID through one static
 * lookup, returning success as a boolean and the ID through an out parameter. Matching ignores
 * letter case but otherwise needs the exact key, so names must be given without spaces, hyphens or
 * other separators. The method keeps no state between calls, so callers need no setup or call
 * order. Names that are not recognised leave the ID at -1 and return false.
 */
namespace galvato.MicrosoftOfficeAddin.OfficeWord;

/// <summary>
/// Has no fields and only a static method, so callers need no instance; for example,
/// WordBuiltInStyles.TryParse("Title", out var id) returns true with id set to -63.
/// </summary>
internal class WordBuiltInStyles
{
    // List of built-in style names and their corresponding IDs
    // https://learn.microsoft.com/en-us/office/vba/api/word.wdbuiltinstyle
    public static bool TryParse(string styleName, out int styleId)
    {
        // The out parameter must be assigned on every path before the method returns, and the
        // default branch returns without touching it, so a failed lookup leaves -1. Because
        // "normal" also maps to -1, callers must test the boolean result rather than compare the
        // ID with -1 to tell a miss from the Normal style.
        styleId = -1;
        // Lowercasing with the invariant culture sends "Heading1", "HEADING1" and "heading1" to
        // the same case and makes the result independent of the thread's current culture. Under
        // Turkish casing rules, for instance, "INDEX1" would lower to a dotless form that no label
        // matches. Nothing is trimmed or collapsed, so "Heading 1" becomes "heading 1" and reaches
        // the default branch. A null name throws a NullReferenceException here before any lookup,
        // while an empty string simply falls to the default branch.
        switch (styleName.ToLowerInvariant())
        {
            // Each label is a lowercase key with no separators. Every matched branch assigns the
            // ID and breaks out of the switch, so control reaches the shared return true at the
            // end. A new style needs a label in the same lowercase form, because a label
            // containing capitals could never match the lowered input, and the compiler rejects a
            // duplicate label.
            case "bibliography":
                styleId = -266;
                break;
            case "blockquotation":
                styleId = -85;
                break;
            case "bodytext":
                styleId = -67;
                break;
            case "bodytext2":
                styleId = -81;
                break;
            case "bodytext3":
                styleId = -82;
                break;
            case "bodytextfirstindent":
                styleId = -78;
                break;
            case "bodytextfirstindent2":
                styleId = -79;
                break;
            case "bodytextindent":
                styleId = -68;
                break;
            case "bodytextindent2":
                styleId = -83;
                break;
            case "bodytextindent3":
                styleId = -84;
                break;
            case "booktitle":
                styleId = -265;
                break;
            case "caption":
                styleId = -35;
                break;
            case "closing":
                styleId = -64;
                break;
            case "commentreference":
                styleId = -40;
                break;
            case "commenttext":
                styleId = -31;
                break;
            case "date":
                styleId = -77;
                break;
            case "defaultparagraphfont":
                styleId = -66;
                break;
            case "emphasis":
                styleId = -89;
                break;
            case "endnotereference":
                styleId = -43;
                break;
            case "endnotetext":
                styleId = -44;
                break;
            case "envelopeaddress":
                styleId = -37;
                break;
            case "envelopereturn":
                styleId = -38;
                break;
            case "footer":
                styleId = -33;
                break;
            case "footnotereference":
                styleId = -39;
                break;
            case "footnotetext":
                styleId = -30;
                break;
            case "header":
                styleId = -32;
                break;
            // The nine heading levels run consecutively from -2 to -10, so "Heading3" lowers to
            // "heading3" and yields -4. Only the listed keys are accepted and the level is never
            // parsed from the suffix, so "heading10" or "heading0" return false.
            case "heading1":
                styleId = -2;
                break;
            case "heading2":
                styleId = -3;
                break;
            case "heading3":
                styleId = -4;
                break;
            case "heading4":
                styleId = -5;
                break;
            case "heading5":
                styleId = -6;
                break;
            case "heading6":
                styleId = -7;
                break;
            case "heading7":
                styleId = -8;
                break;
            case "heading8":
                styleId = -9;
                break;
            case "heading9":
                styleId = -10;
                break;
            case "htmlacronym":
                styleId = -96;
                break;
            case "htmladdress":
                styleId = -97;
                break;
            case "htmlcite":
                styleId = -98;
                break;
            case "htmlcode":
                styleId = -99;
                break;
            case "htmldfn":
                styleId = -100;
                break;
            case "htmlkbd":
                styleId = -101;
                break;
            case "htmlnormal":
                styleId = -95;
                break;
            case "htmlpre":
                styleId = -102;
                break;
            case "htmlsamp":
                styleId = -103;
                break;
            case "htmltt":
                styleId = -104;
                break;
            case "htmlvar":
                styleId = -105;
                break;
            case "hyperlink":
                styleId = -86;
                break;
            case "hyperlinkfollowed":
                styleId = -87;
                break;
            // Index levels continue the same consecutive run, from -11 for "index1" to -19 for
            // "index9".
            case "index1":
                styleId = -11;
                break;
            case "index2":
                styleId = -12;
                break;
            case "index3":
                styleId = -13;
                break;
            case "index4":
                styleId = -14;
                break;
            case "index5":
                styleId = -15;
                break;
            case "index6":
                styleId = -16;
                break;
            case "index7":
                styleId = -17;
                break;
            case "index8":
                styleId = -18;
                break;
            case "index9":
                styleId = -19;
                break;
            case "indexheading":
                styleId = -34;
                break;
            case "intenseemphasis":
                styleId = -262;
                break;
            case "intensequote":
                styleId = -182;
                break;
            case "intensereference":
                styleId = -264;
                break;
            case "linenumber":
                styleId = -41;
                break;
            // The list family is not consecutive: "list" is -48 while "list2" is -51, with the
            // bullet and number base styles (-49 and -50) between them. IDs in this family
            // therefore cannot be worked out by adding the level to a base value.
            case "list":
                styleId = -48;
                break;
            case "list2":
                styleId = -51;
                break;
            case "list3":
                styleId = -52;
                break;
            case "list4":
                styleId = -53;
                break;
            case "list5":
                styleId = -54;
                break;
            case "listbullet":
                styleId = -49;
                break;
            case "listbullet2":
                styleId = -55;
                break;
            case "listbullet3":
                styleId = -56;
                break;
            case "listbullet4":
                styleId = -57;
                break;
            case "listbullet5":
                styleId = -58;
                break;
            case "listcontinue":
                styleId = -69;
                break;
            case "listcontinue2":
                styleId = -70;
                break;
            case "listcontinue3":
                styleId = -71;
                break;
            case "listcontinue4":
                styleId = -72;
                break;
            case "listcontinue5":
                styleId = -73;
                break;
            // Like the other list families, "listnumber" has no 1 suffix, so "listnumber1" is not
            // a key and returns false. "listnumber2" through "listnumber5" map to -59 through -62.
            case "listnumber":
                styleId = -50;
                break;
            case "listnumber2":
                styleId = -59;
                break;
            case "listnumber3":
                styleId = -60;
                break;
            case "listnumber4":
                styleId = -61;
                break;
            case "listnumber5":
                styleId = -62;
                break;
            case "listparagraph":
                styleId = -180;
                break;
            case "macrotext":
                styleId = -46;
                break;
            case "messageheader":
                styleId = -74;
                break;
            case "navpane":
                styleId = -90;
                break;
            case "normal":
                styleId = -1;
                break;
            case "normalindent":
                styleId = -29;
                break;
            case "normalobject":
                styleId = -158;
                break;
            case "normaltable":
                styleId = -106;
                break;
            case "noteheading":
                styleId = -80;
                break;
            case "pagenumber":
                styleId = -42;
                break;
            case "plaintext":
                styleId = -91;
                break;
            case "quote":
                styleId = -181;
                break;
            case "salutation":
                styleId = -76;
                break;
            case "signature":
                styleId = -65;
                break;
            case "strong":
                styleId = -88;
                break;
            case "subtitle":
                styleId = -75;
                break;
            case "subtleemphasis":
                styleId = -261;
                break;
            case "subtlereference":
                styleId = -263;
                break;
            // Table style keys are the full style names run together. "TableColorfulGrid" lowers
            // to this key, but a spaced form such as "Table Colorful Grid" stays unmatched.
            case "tablecolorfulgrid":
                styleId = -172;
                break;
            case "tablecolorfullist":
                styleId = -171;
                break;
            case "tablecolorfulshading":
                styleId = -170;
                break;
            case "tabledarklist":
                styleId = -169;
                break;
            case "tablelightgrid":
                styleId = -161;
                break;
            // Only some table styles have an "accent1" key. Asking for another accent, such as
            // "tablelightgridaccent2", or for an accent1 form not listed here, such as
            // "tablemediumgrid1accent1", falls through to the default branch.
            case "tablelightgridaccent1":
                styleId = -175;
                break;
            case "tablelightlist":
                styleId = -160;
                break;
            case "tablelightlistaccent1":
                styleId = -174;
                break;
            case "tablelightshading":
                styleId = -159;
                break;
            case "tablelightshadingaccent1":
                styleId = -173;
                break;
            case "tablemediumgrid1":
                styleId = -166;
                break;
            case "tablemediumgrid2":
                styleId = -167;
                break;
            case "tablemediumgrid3":
                styleId = -168;
                break;
            case "tablemediumlist1":
                styleId = -164;
                break;
            case "tablemediumlist1accent1":
                styleId = -178;
                break;
            case "tablemediumlist2":
                styleId = -165;
                break;
            case "tablemediumshading1":
                styleId = -162;
                break;
            case "tablemediumshading1accent1":
                styleId = -176;
                break;
            case "tablemediumshading2":
                styleId = -163;
                break;
            case "tablemediumshading2accent1":
                styleId = -177;
                break;
            case "tableofauthorities":
                styleId = -45;
                break;
            case "tableoffigures":
                styleId = -36;
                break;
            case "title":
                styleId = -63;
                break;
            case "toaheading":
                styleId = -47;
                break;
            // The table-of-contents levels continue the consecutive run after the heading and
            // index IDs, from -20 for "toc1" to -28 for "toc9".
            case "toc1":
                styleId = -20;
                break;
            case "toc2":
                styleId = -21;
                break;
            case "toc3":
                styleId = -22;
                break;
            case "toc4":
                styleId = -23;
                break;
            case "toc5":
                styleId = -24;
                break;
            case "toc6":
                styleId = -25;
                break;
            case "toc7":
                styleId = -26;
                break;
            case "toc8":
                styleId = -27;
                break;
            case "toc9":
                styleId = -28;
                break;
            // Unlike the numbered toc keys above, "tocheading" maps far outside their run, to
            // -267, so its ID cannot be derived from theirs.
            case "tocheading":
                styleId = -267;
                break;
            // Any name not matched above, including the empty string, returns false here. This
            // skips the final return true and leaves styleId at the -1 set before the switch.
            default:
                return false;
        }

        // Reached only through a break from a matched label, so a true result always comes with
        // the ID that label assigned.
        return true;
    }
}
