/*
 * Turns a language number and a message number into a hex string by picking a fixed string literal
 * from a two-level switch. The literal goes through Common.getByteArray, and the resulting bytes
 * go through Common.getHexStringFromBytes. The outer switch picks one of four tables, for
 * languages 0 to 3. The inner switch picks one row in that table, for messages 3 to 89. Nothing is
 * kept between calls and no call order is required, because each call builds its own buffer. A
 * pair outside those ranges leaves a zero-filled 500-byte buffer, and that buffer still goes
 * through the hex conversion.
 */
using System;
using IDTechSDK;

namespace L100_pin{
	partial class IDTech_pin{

		/// <summary>
		/// Internal and static, so code anywhere in the assembly can call it without an instance.
		/// The two arguments are matched separately: languageID selects a table and messageID
		/// selects a row in it. Neither argument is range-checked before the switches, so
		/// out-of-range values simply match no case. For example, pin_getSecureMessage(5, 2) enters
		/// the language 2 table, takes its message 5 row, and returns the conversion of that row's
		/// literal.
		/// </summary>
		internal static String pin_getSecureMessage(int messageID, int languageID){
			// Starts as a new 500-byte array, which C# fills with zeros. It is kept until the
			// return only when no case below matches, for example languageID 4, or messageID 2 or
			// 90 in any table. Every matching case replaces the reference with the array that
			// Common.getByteArray returns, so the final length then depends on that call and not
			// on this allocation.
			byte[] securityMessage = new byte[500];
			// Only languageID values 0, 1, 2 and 3 have tables. This switch has no default, so any
			// other value, including a negative one, goes straight to the return with the
			// zero-filled buffer. To add a language, add a whole new case here with its own inner
			// switch covering messages 3 to 89.
			switch (languageID) {
			// Table for language 0. Its rows run from message 3 to message 89 without gaps, the
			// same range as the other three tables. Adding a message number therefore means adding
			// a case to each of the four inner switches, or that language returns the zero-filled
			// result for it.
			case 0:
				switch (messageID) {
				// Message 3 uses the same literal in all four tables, so its output is the same
				// whatever languageID is passed.
				case 3:
					// Each literal is passed to Common.getByteArray exactly as it appears in
					// source. The switch does no parsing or checking of its own, so a mistyped
					// literal only shows up in what that call returns.
					securityMessage = Common.getByteArray ("0:0010452002123456");
					break;

				case 4:
					securityMessage = Common.getByteArray ("0:0010452102123456");
					break;

				case 5:
					securityMessage = Common.getByteArray ("0:0050502902324344");
					break;

				case 6:
					securityMessage = Common.getByteArray ("0:0010452202123456");
					break;

				// In language 0, message 7 holds the literal that languages 1, 2 and 3 keep under
				// message 8. The same literal therefore sits under a different message number
				// depending on the table.
				case 7:
					securityMessage = Common.getByteArray ("0:0010505502050858");
					break;

				case 8:
					securityMessage = Common.getByteArray ("0:0010450902059527");
					break;

				case 9:
					securityMessage = Common.getByteArray ("0:0010450102123456");
					break;

				case 10:
					securityMessage = Common.getByteArray ("0:0010505602050859");
					break;

				case 11:
					securityMessage = Common.getByteArray ("0:0010470802226508");
					break;

				case 12:
					securityMessage = Common.getByteArray ("0:0010470702124556");
					break;

				case 13:
					securityMessage = Common.getByteArray ("0:0010470602124556");
					break;

				case 14:
					securityMessage = Common.getByteArray ("0:0010470502124556");
					break;

				case 15:
					securityMessage = Common.getByteArray ("0:0010450002123456");
					break;

				case 16:
					securityMessage = Common.getByteArray ("0:0010450302123456");
					break;

				case 17:
					securityMessage = Common.getByteArray ("0:0050500102124556");
					break;

				case 18:
					securityMessage = Common.getByteArray ("0:0050503502124556");
					break;

				// Message 19 shares its literal with messages 32 and 76 in this table. Each case
				// names its own literal in source, so editing one of these cases changes only that
				// message number.
				case 19:
					securityMessage = Common.getByteArray ("0:0050501102124556");
					break;

				case 20:
					securityMessage = Common.getByteArray ("0:0050503002124556");
					break;

				case 21:
					securityMessage = Common.getByteArray ("0:0050501802124556");
					break;

				case 22:
					securityMessage = Common.getByteArray ("0:0050502202124556");
					break;

				case 23:
					securityMessage = Common.getByteArray ("0:0050501902124556");
					break;

				case 24:
					securityMessage = Common.getByteArray ("0:0050502302124556");
					break;

				case 25:
					securityMessage = Common.getByteArray ("0:0050502602124556");
					break;

				case 26:
					securityMessage = Common.getByteArray ("0:0050502002124556");
					break;

				case 27:
					securityMessage = Common.getByteArray ("0:0050500502124556");
					break;

				case 28:
					securityMessage = Common.getByteArray ("0:0050500702124556");
					break;

				// Same literal as message 23, and further down message 81. Language 1 also uses
				// it, for message 72.
				case 29:
					securityMessage = Common.getByteArray ("0:0050501902124556");
					break;

				case 30:
					securityMessage = Common.getByteArray ("0:0050503402124556");
					break;

				case 31:
					securityMessage = Common.getByteArray ("0:0020505902211622");
					break;

				// Repeats the literal of message 19.
				case 32:
					securityMessage = Common.getByteArray ("0:0050501102124556");
					break;

				case 33:
					securityMessage = Common.getByteArray ("0:0010452302123456");
					break;

				case 34:
					securityMessage = Common.getByteArray ("0:0010452402123456");
					break;

				case 35:
					securityMessage = Common.getByteArray ("0:0010452502123456");
					break;

				case 36:
					securityMessage = Common.getByteArray ("0:0010452602123456");
					break;

				// Message 37 repeats message 36's literal, so both numbers give identical output
				// in language 0.
				case 37:
					securityMessage = Common.getByteArray ("0:0010452602123456");
					break;

				case 38:
					securityMessage = Common.getByteArray ("0:0010451002125527");
					break;

				case 39:
					securityMessage = Common.getByteArray ("0:0010452702123456");
					break;

				case 40:
					securityMessage = Common.getByteArray ("0:0010451702125527");
					break;

				case 41:
					securityMessage = Common.getByteArray ("0:0010452902123456");
					break;

				case 42:
					securityMessage = Common.getByteArray ("0:0010453002123456");
					break;

				case 43:
					securityMessage = Common.getByteArray ("0:0010453102123456");
					break;

				case 44:
					securityMessage = Common.getByteArray ("0:0010453202123456");
					break;

				case 45:
					securityMessage = Common.getByteArray ("0:0050500202123456");
					break;

				case 46:
					securityMessage = Common.getByteArray ("0:0050500202124556");
					break;

				case 47:
					securityMessage = Common.getByteArray ("0:0050502102123456");
					break;

				case 48:
					securityMessage = Common.getByteArray ("0:0050502902123456");
					break;

				case 49:
					securityMessage = Common.getByteArray ("0:0050502802123456");
					break;

				case 50:
					securityMessage = Common.getByteArray ("0:0050502502123456");
					break;

				case 51:
					securityMessage = Common.getByteArray ("0:0050500702123456");
					break;

				case 52:
					securityMessage = Common.getByteArray ("0:0050500502123456");
					break;

				case 53:
					securityMessage = Common.getByteArray ("0:0050501102123456");
					break;

				case 54:
					securityMessage = Common.getByteArray ("0:0050505102123456");
					break;

				case 55:
					securityMessage = Common.getByteArray ("0:0050504702123456");
					break;

				case 56:
					securityMessage = Common.getByteArray ("0:0050504302123456");
					break;

				case 57:
					securityMessage = Common.getByteArray ("0:0050505002123456");
					break;

				case 58:
					securityMessage = Common.getByteArray ("0:0050504802123456");
					break;

				case 59:
					securityMessage = Common.getByteArray ("0:0050505202123456");
					break;

				case 60:
					securityMessage = Common.getByteArray ("0:0050504922224344");
					break;

				case 61:
					securityMessage = Common.getByteArray ("0:0050505702123456");
					break;

				case 62:
					securityMessage = Common.getByteArray ("0:0050503202123456");
					break;

				case 63:
					securityMessage = Common.getByteArray ("0:0050503302123456");
					break;

				// Repeats the literal of message 56.
				case 64:
					securityMessage = Common.getByteArray ("0:0050504302123456");
					break;

				case 65:
					securityMessage = Common.getByteArray ("0:0050504402123456");
					break;

				case 66:
					securityMessage = Common.getByteArray ("0:0050504502123456");
					break;

				case 67:
					securityMessage = Common.getByteArray ("0:0050503102123456");
					break;

				case 68:
					securityMessage = Common.getByteArray ("0:0050504002123456");
					break;

				case 69:
					securityMessage = Common.getByteArray ("0:0050500902123456");
					break;

				case 70:
					securityMessage = Common.getByteArray ("0:0050500502987546");
					break;

				// Message 71 repeats message 70's literal.
				case 71:
					securityMessage = Common.getByteArray ("0:0050500502987546");
					break;

				// Repeats the literal of message 59.
				case 72:
					securityMessage = Common.getByteArray ("0:0050505202123456");
					break;

				case 73:
					securityMessage = Common.getByteArray ("0:0050500902124556");
					break;

				case 74:
					securityMessage = Common.getByteArray ("0:0050501002123456");
					break;

				case 75:
					securityMessage = Common.getByteArray ("0:0050501002124556");
					break;

				// Third use of the message 19 literal in this table, after message 32.
				case 76:
					securityMessage = Common.getByteArray ("0:0050501102124556");
					break;

				case 77:
					securityMessage = Common.getByteArray ("0:0050504102123456");
					break;

				case 78:
					securityMessage = Common.getByteArray ("0:0050501202123456");
					break;

				case 79:
					securityMessage = Common.getByteArray ("0:0010454002123456");
					break;

				case 80:
					securityMessage = Common.getByteArray ("0:0050504920124311");
					break;

				// Same literal as messages 23 and 29.
				case 81:
					securityMessage = Common.getByteArray ("0:0050501902124556");
					break;

				// Messages 82 and 83 both repeat message 26's literal here. In languages 1 to 3,
				// 82 and 83 instead get two different literals, and those two are shared by all
				// three tables.
				case 82:
					securityMessage = Common.getByteArray ("0:0050502002124556");
					break;

				case 83:
					securityMessage = Common.getByteArray ("0:0050502002124556");
					break;

				// Repeats the literal of message 30.
				case 84:
					securityMessage = Common.getByteArray ("0:0050503402124556");
					break;

				case 85:
					securityMessage = Common.getByteArray ("0:0010454502123456");
					break;

				case 86:
					securityMessage = Common.getByteArray ("0:0050503201233477");
					break;

				case 87:
					securityMessage = Common.getByteArray ("0:0050503501233477");
					break;

				// Messages 88 and 89 both repeat message 21's literal.
				case 88:
					securityMessage = Common.getByteArray ("0:0050501802124556");
					break;

				case 89:
					securityMessage = Common.getByteArray ("0:0050501802124556");
					break;

				// Any other message number, such as 0 to 2 or anything above 89, matches nothing
				// and leaves securityMessage as the zero-filled 500-byte array.
				default:
					break;

				}
				// C# does not allow one case section to fall into the next. Each outer case
				// therefore ends with its own break after the inner switch, and leaving one out
				// would not compile.
				break;

			// Table for language 1. Several of its rows repeat each other or repeat literals from
			// language 0. The repeats are noted case by case below, so that editing one row is not
			// mistaken for editing every row that shares its value.
			case 1:
				switch (messageID) {

				// Same literal as message 3 in the other tables.
				case 3:
					securityMessage = Common.getByteArray ("0:0010452002123456");
					break;

				case 4:
					securityMessage = Common.getByteArray ("0:0010452102124556");
					break;

				case 5:
					securityMessage = Common.getByteArray ("0:0010452202124556");
					break;

				case 6:
					securityMessage = Common.getByteArray ("0:0010452302124556");
					break;

				case 7:
					securityMessage = Common.getByteArray ("0:0010452402124556");
					break;

				// Shares its literal with language 0's message 7 and with message 8 in languages 2
				// and 3.
				case 8:
					securityMessage = Common.getByteArray ("0:0010505502050858");
					break;

				case 9:
					securityMessage = Common.getByteArray ("0:0010452502124556");
					break;

				// Language 2 reuses the message 10 and message 11 literals of this table
				// unchanged, for the same message numbers.
				case 10:
					securityMessage = Common.getByteArray ("0:0010505202325765");
					break;

				case 11:
					securityMessage = Common.getByteArray ("0:0010450901235566");
					break;

				// Messages 12 and 13 share one literal in this table, just as they do in language
				// 2.
				case 12:
					securityMessage = Common.getByteArray ("0:0010452602124556");
					break;

				case 13:
					securityMessage = Common.getByteArray ("0:0010452602124556");
					break;

				case 14:
					securityMessage = Common.getByteArray ("0:0010452702124556");
					break;

				case 15:
					securityMessage = Common.getByteArray ("0:0010450002124556");
					break;

				case 16:
					securityMessage = Common.getByteArray ("0:0010450302124556");
					break;

				case 17:
					securityMessage = Common.getByteArray ("0:0010470602211554");
					break;

				case 18:
					securityMessage = Common.getByteArray ("0:0010470502211554");
					break;

				case 19:
					securityMessage = Common.getByteArray ("0:0010470402211554");
					break;

				// Language 2 repeats the literals of messages 20, 22 and 29 for the same numbers.
				// Language 3 reuses the message 20 literal under message 45.
				case 20:
					securityMessage = Common.getByteArray ("0:0010505702325765");
					break;

				case 21:
					securityMessage = Common.getByteArray ("0:0010470302211554");
					break;

				case 22:
					securityMessage = Common.getByteArray ("0:0010505802325765");
					break;

				case 23:
					securityMessage = Common.getByteArray ("0:0010470202211554");
					break;

				case 24:
					securityMessage = Common.getByteArray ("0:0010470102211554");
					break;

				case 25:
					securityMessage = Common.getByteArray ("0:0010470002211554");
					break;

				case 26:
					securityMessage = Common.getByteArray ("0:0010469I02211554");
					break;

				case 27:
					securityMessage = Common.getByteArray ("0:0010469H02211554");
					break;

				case 28:
					securityMessage = Common.getByteArray ("0:0010469G02211554");
					break;

				case 29:
					securityMessage = Common.getByteArray ("0:0010505902325765");
					break;

				case 30:
					securityMessage = Common.getByteArray ("0:0010469F02211554");
					break;

				case 31:
					securityMessage = Common.getByteArray ("0:0010469E02211554");
					break;

				case 32:
					securityMessage = Common.getByteArray ("0:001046A202211554");
					break;

				case 33:
					securityMessage = Common.getByteArray ("0:001046A102211554");
					break;

				case 34:
					securityMessage = Common.getByteArray ("0:001046A002211554");
					break;

				case 35:
					securityMessage = Common.getByteArray ("0:001046A302211554");
					break;

				case 36:
					securityMessage = Common.getByteArray ("0:001046A402211554");
					break;

				case 37:
					securityMessage = Common.getByteArray ("0:001046A502211554");
					break;

				case 38:
					securityMessage = Common.getByteArray ("0:001046A602211554");
					break;

				case 39:
					securityMessage = Common.getByteArray ("0:001046A702211554");
					break;

				case 40:
					securityMessage = Common.getByteArray ("0:001046A802211554");
					break;

				case 41:
					securityMessage = Common.getByteArray ("0:001046A902211554");
					break;

				case 42:
					securityMessage = Common.getByteArray ("0:001046B202211554");
					break;

				case 43:
					securityMessage = Common.getByteArray ("0:001046B102211554");
					break;

				case 44:
					securityMessage = Common.getByteArray ("0:001046B002211554");
					break;

				case 45:
					securityMessage = Common.getByteArray ("0:0050506402211554");
					break;

				case 46:
					securityMessage = Common.getByteArray ("0:0050506302211554");
					break;

				case 47:
					securityMessage = Common.getByteArray ("0:0050506202211554");
					break;

				case 48:
					securityMessage = Common.getByteArray ("0:0050506102211554");
					break;

				case 49:
					securityMessage = Common.getByteArray ("0:0050506002211554");
					break;

				// Same literal as message 65 below.
				case 50:
					securityMessage = Common.getByteArray ("0:0050505Z02211554");
					break;

				case 51:
					securityMessage = Common.getByteArray ("0:0050505Y02211554");
					break;

				case 52:
					securityMessage = Common.getByteArray ("0:0050505X02211554");
					break;

				case 53:
					securityMessage = Common.getByteArray ("0:0050505W02211554");
					break;

				case 54:
					securityMessage = Common.getByteArray ("0:0050505V02211554");
					break;

				case 55:
					securityMessage = Common.getByteArray ("0:0050505U02211554");
					break;

				case 56:
					securityMessage = Common.getByteArray ("0:0050505T02211554");
					break;

				case 57:
					securityMessage = Common.getByteArray ("0:0050505S02211554");
					break;

				// Message 58 repeats message 22's literal in this table.
				case 58:
					securityMessage = Common.getByteArray ("0:0010505802325765");
					break;

				// Messages 59 and 60 share one literal.
				case 59:
					securityMessage = Common.getByteArray ("0:0050505R02211554");
					break;

				case 60:
					securityMessage = Common.getByteArray ("0:0050505R02211554");
					break;

				case 61:
					securityMessage = Common.getByteArray ("0:0050507U93441321");
					break;

				case 62:
					securityMessage = Common.getByteArray ("0:0050503602211554");
					break;

				case 63:
					securityMessage = Common.getByteArray ("0:0050503702211554");
					break;

				// Same literal as message 64 in language 2. Message 68 here likewise matches
				// language 2's message 68.
				case 64:
					securityMessage = Common.getByteArray ("0:0050506402324455");
					break;

				case 65:
					securityMessage = Common.getByteArray ("0:0050505Z02211554");
					break;

				case 66:
					securityMessage = Common.getByteArray ("0:0050503X02211554");
					break;

				case 67:
					securityMessage = Common.getByteArray ("0:0050503W02211554");
					break;

				case 68:
					securityMessage = Common.getByteArray ("0:0050506502324455");
					break;

				case 69:
					securityMessage = Common.getByteArray ("0:0050503U02211554");
					break;

				case 70:
					securityMessage = Common.getByteArray ("0:0050503T02211554");
					break;

				case 71:
					securityMessage = Common.getByteArray ("0:0050503S02211554");
					break;

				// Taken from language 0, where messages 23, 29 and 81 use it.
				case 72:
					securityMessage = Common.getByteArray ("0:0050501902124556");
					break;

				case 73:
					securityMessage = Common.getByteArray ("0:0050503R02211554");
					break;

				case 74:
					securityMessage = Common.getByteArray ("0:0050503Q02211554");
					break;

				case 75:
					securityMessage = Common.getByteArray ("0:0050503P02211554");
					break;

				// Shares its literal with message 81 here and with language 0's message 18.
				case 76:
					securityMessage = Common.getByteArray ("0:0050503502124556");
					break;

				// Messages 77, 84 and 85 all use this one literal.
				case 77:
					securityMessage = Common.getByteArray ("0:0050500202211554");
					break;

				case 78:
					securityMessage = Common.getByteArray ("0:0050500102211554");
					break;

				// Same literal as messages 88 and 89 here, and as language 0's messages 26, 82 and
				// 83.
				case 79:
					securityMessage = Common.getByteArray ("0:0050502002124556");
					break;

				case 80:
					securityMessage = Common.getByteArray ("0:0050503P22213430");
					break;

				case 81:
					securityMessage = Common.getByteArray ("0:0050503502124556");
					break;

				// Messages 82 and 83 use the same two literals in languages 1, 2 and 3.
				case 82:
					securityMessage = Common.getByteArray ("0:0050506702325556");
					break;

				case 83:
					securityMessage = Common.getByteArray ("0:0050506602325556");
					break;

				case 84:
					securityMessage = Common.getByteArray ("0:0050500202211554");
					break;

				case 85:
					securityMessage = Common.getByteArray ("0:0050500202211554");
					break;

				case 86:
					securityMessage = Common.getByteArray ("0:001045AA02211554");
					break;

				case 87:
					securityMessage = Common.getByteArray ("0:001045AB02211554");
					break;

				case 88:
					securityMessage = Common.getByteArray ("0:0050502002124556");
					break;

				case 89:
					securityMessage = Common.getByteArray ("0:0050502002124556");
					break;

				// Unmatched message numbers keep the zero-filled buffer, as in language 0.
				default:
					break;
				}
				break;

			// Table for language 2. Its rows for messages 3 through 9 match language 3 row for
			// row; the two tables first differ at message 10.
			case 2:
				switch (messageID) {
				case 3:
					securityMessage = Common.getByteArray ("0:0010452002123456");
					break;

				case 4:
					securityMessage = Common.getByteArray ("0:0010452102125665");
					break;

				case 5:
					securityMessage = Common.getByteArray ("0:0010452202125665");
					break;

				case 6:
					securityMessage = Common.getByteArray ("0:0010452302125665");
					break;

				case 7:
					securityMessage = Common.getByteArray ("0:0010452402125665");
					break;

				case 8:
					securityMessage = Common.getByteArray ("0:0010505502050858");
					break;

				case 9:
					securityMessage = Common.getByteArray ("0:0010452502125665");
					break;

				case 10:
					securityMessage = Common.getByteArray ("0:0010505202325765");
					break;

				case 11:
					securityMessage = Common.getByteArray ("0:0010450901235566");
					break;

				// Messages 12 and 13 share one literal.
				case 12:
					securityMessage = Common.getByteArray ("0:0010452602125665");
					break;

				case 13:
					securityMessage = Common.getByteArray ("0:0010452602125665");
					break;

				case 14:
					securityMessage = Common.getByteArray ("0:0010452702125665");
					break;

				// Uses language 0's message 15 literal instead of a literal of its own.
				case 15:
					securityMessage = Common.getByteArray ("0:0010450002123456");
					break;

				case 16:
					securityMessage = Common.getByteArray ("0:0010450302125665");
					break;

				case 17:
					securityMessage = Common.getByteArray ("0:0010453002211665");
					break;

				// Message 30 repeats this literal.
				case 18:
					securityMessage = Common.getByteArray ("0:0010452F02211554");
					break;

				case 19:
					securityMessage = Common.getByteArray ("0:0010452E02211554");
					break;

				case 20:
					securityMessage = Common.getByteArray ("0:0010505702325765");
					break;

				case 21:
					securityMessage = Common.getByteArray ("0:0010452D02211554");
					break;

				case 22:
					securityMessage = Common.getByteArray ("0:0010505802325765");
					break;

				case 23:
					securityMessage = Common.getByteArray ("0:0010452C22211554");
					break;

				case 24:
					securityMessage = Common.getByteArray ("0:0010452C02211554");
					break;

				// Same literal as message 44. Language 3 reuses it for message 63.
				case 25:
					securityMessage = Common.getByteArray ("0:0010452B22211554");
					break;

				case 26:
					securityMessage = Common.getByteArray ("0:0010452A22211554");
					break;

				case 27:
					securityMessage = Common.getByteArray ("0:0010452A02211554");
					break;

				case 28:
					securityMessage = Common.getByteArray ("0:0010452922211554");
					break;

				case 29:
					securityMessage = Common.getByteArray ("0:0010505902325765");
					break;

				case 30:
					securityMessage = Common.getByteArray ("0:0010452F02211554");
					break;

				// Messages 31 and 32 share one literal.
				case 31:
					securityMessage = Common.getByteArray ("0:0010452822211554");
					break;

				case 32:
					securityMessage = Common.getByteArray ("0:0010452822211554");
					break;

				// Messages 33, 34, 40 and 41 all map to this literal. Language 3 reuses it for
				// message 64.
				case 33:
					securityMessage = Common.getByteArray ("0:0010453022211554");
					break;

				case 34:
					securityMessage = Common.getByteArray ("0:0010453022211554");
					break;

				// Messages 35, 36 and 37 share this literal.
				case 35:
					securityMessage = Common.getByteArray ("0:0010453122211554");
					break;

				case 36:
					securityMessage = Common.getByteArray ("0:0010453122211554");
					break;

				case 37:
					securityMessage = Common.getByteArray ("0:0010453122211554");
					break;

				case 38:
					securityMessage = Common.getByteArray ("0:0010452522211554");
					break;

				// Same literal as message 42.
				case 39:
					securityMessage = Common.getByteArray ("0:0010453222211554");
					break;

				case 40:
					securityMessage = Common.getByteArray ("0:0010453022211554");
					break;

				case 41:
					securityMessage = Common.getByteArray ("0:0010453022211554");
					break;

				case 42:
					securityMessage = Common.getByteArray ("0:0010453222211554");
					break;

				case 43:
					securityMessage = Common.getByteArray ("0:0010453322211554");
					break;

				case 44:
					securityMessage = Common.getByteArray ("0:0010452B22211554");
					break;

				case 45:
					securityMessage = Common.getByteArray ("0:0050500502211554");
					break;

				case 46:
					securityMessage = Common.getByteArray ("0:0050500802211554");
					break;

				case 47:
					securityMessage = Common.getByteArray ("0:0050500602211554");
					break;

				case 48:
					securityMessage = Common.getByteArray ("0:0050500B02211554");
					break;

				case 49:
					securityMessage = Common.getByteArray ("0:0050500A02211554");
					break;

				// Same literal as message 58.
				case 50:
					securityMessage = Common.getByteArray ("0:0050502502125665");
					break;

				// Messages 51, 52, 53 and 56 all use this literal.
				case 51:
					securityMessage = Common.getByteArray ("0:0050500E02211554");
					break;

				case 52:
					securityMessage = Common.getByteArray ("0:0050500E02211554");
					break;

				case 53:
					securityMessage = Common.getByteArray ("0:0050500E02211554");
					break;

				case 54:
					securityMessage = Common.getByteArray ("0:0050500F02211554");
					break;

				case 55:
					securityMessage = Common.getByteArray ("0:0050500H02211554");
					break;

				case 56:
					securityMessage = Common.getByteArray ("0:0050500E02211554");
					break;

				case 57:
					securityMessage = Common.getByteArray ("0:0050500D02211554");
					break;

				case 58:
					securityMessage = Common.getByteArray ("0:0050502502125665");
					break;

				// Messages 59, 60 and 65 share this literal.
				case 59:
					securityMessage = Common.getByteArray ("0:0050500G02211554");
					break;

				case 60:
					securityMessage = Common.getByteArray ("0:0050500G02211554");
					break;

				case 61:
					securityMessage = Common.getByteArray ("0:0050502902325556");
					break;

				case 62:
					securityMessage = Common.getByteArray ("0:0050505302211554");
					break;

				case 63:
					securityMessage = Common.getByteArray ("0:0050505202211554");
					break;

				case 64:
					securityMessage = Common.getByteArray ("0:0050506402324455");
					break;

				case 65:
					securityMessage = Common.getByteArray ("0:0050500G02211554");
					break;

				// Messages 66 and 67 share one literal.
				case 66:
					securityMessage = Common.getByteArray ("0:0050505602211554");
					break;

				case 67:
					securityMessage = Common.getByteArray ("0:0050505602211554");
					break;

				case 68:
					securityMessage = Common.getByteArray ("0:0050506502324455");
					break;

				case 69:
					securityMessage = Common.getByteArray ("0:0050505L02211554");
					break;

				case 70:
					securityMessage = Common.getByteArray ("0:0050505K02211554");
					break;

				case 71:
					securityMessage = Common.getByteArray ("0:0050505J02211554");
					break;

				// Same literal as message 79 here and as message 79 in language 3.
				case 72:
					securityMessage = Common.getByteArray ("0:0050502802125665");
					break;

				case 73:
					securityMessage = Common.getByteArray ("0:0050505H02211554");
					break;

				// Same literal as message 88 here, and as messages 75 and 88 in language 3.
				case 74:
					securityMessage = Common.getByteArray ("0:0050501O02211665");
					break;

				case 75:
					securityMessage = Common.getByteArray ("0:0050505G02211554");
					break;

				case 76:
					securityMessage = Common.getByteArray ("0:0050502M02211554");
					break;

				// Language 3 reuses this literal for message 71.
				case 77:
					securityMessage = Common.getByteArray ("0:0050503F22211532");
					break;

				case 78:
					securityMessage = Common.getByteArray ("0:0050505D02211554");
					break;

				case 79:
					securityMessage = Common.getByteArray ("0:0050502802125665");
					break;

				case 80:
					securityMessage = Common.getByteArray ("0:0050500E22213231");
					break;

				case 81:
					securityMessage = Common.getByteArray ("0:0050505C02211554");
					break;

				case 82:
					securityMessage = Common.getByteArray ("0:0050506702325556");
					break;

				case 83:
					securityMessage = Common.getByteArray ("0:0050506602325556");
					break;

				// Messages 84 and 85 share one literal, and so do 86 and 87.
				case 84:
					securityMessage = Common.getByteArray ("0:0050505X02211554");
					break;

				case 85:
					securityMessage = Common.getByteArray ("0:0050505X02211554");
					break;

				case 86:
					securityMessage = Common.getByteArray ("0:0050505W02211554");
					break;

				case 87:
					securityMessage = Common.getByteArray ("0:0050505W02211554");
					break;

				case 88:
					securityMessage = Common.getByteArray ("0:0050501O02211665");
					break;

				case 89:
					securityMessage = Common.getByteArray ("0:0050502J02211554");
					break;

				// Unmatched message numbers keep the zero-filled buffer.
				default:
					break;
				}
				break;

			// Table for language 3, the last one, with the same message range of 3 to 89 as the
			// others.
			case 3:
				switch (messageID) {
				case 3:
					securityMessage = Common.getByteArray ("0:0010452002123456");
					break;

				case 4:
					securityMessage = Common.getByteArray ("0:0010452102125665");
					break;

				case 5:
					securityMessage = Common.getByteArray ("0:0010452202125665");
					break;

				case 6:
					securityMessage = Common.getByteArray ("0:0010452302125665");
					break;

				case 7:
					securityMessage = Common.getByteArray ("0:0010452402125665");
					break;

				case 8:
					securityMessage = Common.getByteArray ("0:0010505502050858");
					break;

				case 9:
					securityMessage = Common.getByteArray ("0:0010452502125665");
					break;

				// Message 10 repeats message 76 of this table and language 0's message 35, not
				// language 2's message 10.
				case 10:
					securityMessage = Common.getByteArray ("0:0010452502123456");
					break;

				case 11:
					securityMessage = Common.getByteArray ("0:0010452Y02211554");
					break;

				case 12:
					securityMessage = Common.getByteArray ("0:0010452X02211554");
					break;

				case 13:
					securityMessage = Common.getByteArray ("0:0010452W02211554");
					break;

				case 14:
					securityMessage = Common.getByteArray ("0:0010452V02211554");
					break;

				// Messages 15, 16 and 41 share one literal. Messages 17 and 18 share the next one.
				case 15:
					securityMessage = Common.getByteArray ("0:0010452U02211554");
					break;

				case 16:
					securityMessage = Common.getByteArray ("0:0010452U02211554");
					break;

				case 17:
					securityMessage = Common.getByteArray ("0:0010452T02211554");
					break;

				case 18:
					securityMessage = Common.getByteArray ("0:0010452T02211554");
					break;

				case 19:
					securityMessage = Common.getByteArray ("0:0010452S02211554");
					break;

				case 20:
					securityMessage = Common.getByteArray ("0:0010452R02211554");
					break;

				case 21:
					securityMessage = Common.getByteArray ("0:0010452Q02211554");
					break;

				case 22:
					securityMessage = Common.getByteArray ("0:0010452P02211554");
					break;

				case 23:
					securityMessage = Common.getByteArray ("0:0010452O02211554");
					break;

				case 24:
					securityMessage = Common.getByteArray ("0:0010452N02211554");
					break;

				case 25:
					securityMessage = Common.getByteArray ("0:0010452M02211554");
					break;

				case 26:
					securityMessage = Common.getByteArray ("0:0010452L02211554");
					break;

				case 27:
					securityMessage = Common.getByteArray ("0:0010452K02211554");
					break;

				case 28:
					securityMessage = Common.getByteArray ("0:0010452J02211554");
					break;

				case 29:
					securityMessage = Common.getByteArray ("0:0010451O02211665");
					break;

				case 30:
					securityMessage = Common.getByteArray ("0:0010452H02211554");
					break;

				// Same literal as message 44.
				case 31:
					securityMessage = Common.getByteArray ("0:0010451N02211554");
					break;

				case 32:
					securityMessage = Common.getByteArray ("0:0010452G02211554");
					break;

				case 33:
					securityMessage = Common.getByteArray ("0:0010452F02211554");
					break;

				case 34:
					securityMessage = Common.getByteArray ("0:0010452E02211554");
					break;

				case 35:
					securityMessage = Common.getByteArray ("0:0010452D02211554");
					break;

				case 36:
					securityMessage = Common.getByteArray ("0:0010452C02211554");
					break;

				case 37:
					securityMessage = Common.getByteArray ("0:0010452B02211554");
					break;

				case 38:
					securityMessage = Common.getByteArray ("0:0010451L02211554");
					break;

				case 39:
					securityMessage = Common.getByteArray ("0:0010451K02211554");
					break;

				case 40:
					securityMessage = Common.getByteArray ("0:0010451J02211554");
					break;

				case 41:
					securityMessage = Common.getByteArray ("0:0010452U02211554");
					break;

				case 42:
					securityMessage = Common.getByteArray ("0:0010451I02211554");
					break;

				case 43:
					securityMessage = Common.getByteArray ("0:0010451H02211554");
					break;

				case 44:
					securityMessage = Common.getByteArray ("0:0010451N02211554");
					break;

				// Uses the literal that languages 1 and 2 keep under message 20.
				case 45:
					securityMessage = Common.getByteArray ("0:0010505702325765");
					break;

				// The pairs 46/47, 48/49 and 50/51 each share one literal.
				case 46:
					securityMessage = Common.getByteArray ("0:0010451G02211554");
					break;

				case 47:
					securityMessage = Common.getByteArray ("0:0010451G02211554");
					break;

				case 48:
					securityMessage = Common.getByteArray ("0:0010451F02211554");
					break;

				case 49:
					securityMessage = Common.getByteArray ("0:0010451F02211554");
					break;

				case 50:
					securityMessage = Common.getByteArray ("0:0050505E12214566");
					break;

				case 51:
					securityMessage = Common.getByteArray ("0:0050505E12214566");
					break;

				case 52:
					securityMessage = Common.getByteArray ("0:0010451D02211554");
					break;

				case 53:
					securityMessage = Common.getByteArray ("0:0010451C02211554");
					break;

				case 54:
					securityMessage = Common.getByteArray ("0:0010451B02211554");
					break;

				case 55:
					securityMessage = Common.getByteArray ("0:0010451A02211554");
					break;

				case 56:
					securityMessage = Common.getByteArray ("0:0010451902211554");
					break;

				case 57:
					securityMessage = Common.getByteArray ("0:0010451802211554");
					break;

				case 58:
					securityMessage = Common.getByteArray ("0:0010451702211554");
					break;

				// Messages 59, 60 and 66 share this literal.
				case 59:
					securityMessage = Common.getByteArray ("0:0010451602211554");
					break;

				case 60:
					securityMessage = Common.getByteArray ("0:0010451602211554");
					break;

				case 61:
					securityMessage = Common.getByteArray ("0:0010451502211554");
					break;

				case 62:
					securityMessage = Common.getByteArray ("0:0050505W02211554");
					break;

				// Both rows come from language 2. Message 63 matches its messages 25 and 44, and
				// message 64 matches its messages 33, 34, 40 and 41.
				case 63:
					securityMessage = Common.getByteArray ("0:0010452B22211554");
					break;

				case 64:
					securityMessage = Common.getByteArray ("0:0010453022211554");
					break;

				case 65:
					securityMessage = Common.getByteArray ("0:0050505804324344");
					break;

				case 66:
					securityMessage = Common.getByteArray ("0:0010451502211554");
					break;

				// Messages 67 and 68 share one literal.
				case 67:
					securityMessage = Common.getByteArray ("0:0050505V04324344");
					break;

				case 68:
					securityMessage = Common.getByteArray ("0:0050505V04324344");
					break;

				// Same literal as message 72.
				case 69:
					securityMessage = Common.getByteArray ("0:0010451402211554");
					break;

				case 70:
					securityMessage = Common.getByteArray ("0:0050505K02211554");
					break;

				// Same literal as language 2's message 77.
				case 71:
					securityMessage = Common.getByteArray ("0:0050503F22211532");
					break;

				case 72:
					securityMessage = Common.getByteArray ("0:0010451402211554");
					break;

				case 73:
					securityMessage = Common.getByteArray ("0:0050505S02211554");
					break;

				case 74:
					securityMessage = Common.getByteArray ("0:0050505R02211554");
					break;

				// Same literal as message 88.
				case 75:
					securityMessage = Common.getByteArray ("0:0050501O02211665");
					break;

				case 76:
					securityMessage = Common.getByteArray ("0:0010452502123456");
					break;

				// Messages 77, 78 and 81 share this literal.
				case 77:
					securityMessage = Common.getByteArray ("0:0050505O02211554");
					break;

				case 78:
					securityMessage = Common.getByteArray ("0:0050505O02211554");
					break;

				// Same literal as language 2's messages 72 and 79.
				case 79:
					securityMessage = Common.getByteArray ("0:0050502802125665");
					break;

				case 80:
					securityMessage = Common.getByteArray ("0:0050505P23422255");
					break;

				case 81:
					securityMessage = Common.getByteArray ("0:0050505O02211554");
					break;

				case 82:
					securityMessage = Common.getByteArray ("0:0050506702325556");
					break;

				case 83:
					securityMessage = Common.getByteArray ("0:0050506602325556");
					break;

				// The pairs 84/85 and 86/87 each share one literal.
				case 84:
					securityMessage = Common.getByteArray ("0:0050505M02211554");
					break;

				case 85:
					securityMessage = Common.getByteArray ("0:0050505M02211554");
					break;

				case 86:
					securityMessage = Common.getByteArray ("0:0050505L02211554");
					break;

				case 87:
					securityMessage = Common.getByteArray ("0:0050505L02211554");
					break;

				case 88:
					securityMessage = Common.getByteArray ("0:0050501O02211665");
					break;

				// Message 89 has its own literal here, unlike language 0, where it repeats message
				// 88.
				case 89:
					securityMessage = Common.getByteArray ("0:0050505J32211430");
					break;

				// Unmatched message numbers keep the zero-filled buffer.
				default:
					break;
				}
				break;
			}
			// Every path reaches this return. After a match, the array from Common.getByteArray is
			// handed to Common.getHexStringFromBytes; otherwise the zero-filled 500-byte array is.
			// Whatever that call returns is the method's result. The method never signals an
			// unknown pair itself: for languageID 7 or messageID 0, the caller gets the conversion
			// of 500 zero bytes.
			return Common.getHexStringFromBytes (securityMessage);
		}



	}

}
