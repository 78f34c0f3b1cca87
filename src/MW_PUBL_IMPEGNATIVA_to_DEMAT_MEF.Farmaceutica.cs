/*
 * Writes part of an XML output from an input tree, starting with a CodDiagnosi element and
 * following it with the diagnosis, compilation date, an empty options element and a list of
 * prescriptions. WriteCodDiagnosi computes its values and then calls WriteFarmaci, which calls
 * WriteQuantitaNonSost once per prescription to write the end of each Prescrizione. Flags and
 * looked-up strings are passed along as single-text fragments built by the runtime, and their
 * Value is compared with "true" or "si". Most lookups start again at the document root and scan
 * its rows and keyed entries. Each prescription is matched to those entries by an id attribute.
 * Computed text is written into a temporary fragment opened with StartRtfConstruction and then
 * copied into the element open on the outer writer, so each StartRtfConstruction is paired with an
 * EndRtfConstruction before that element is closed.
 */
using System;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Xml.Xsl.Runtime;

public static partial class MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF {
	
	/// <summary>
	/// Writes CodDiagnosi for the context node, then calls WriteFarmaci for the elements that
	/// follow it. First it derives two document-wide flags. It then reads the ICD9 and exemption
	/// values from problem entries under the context's grandparent and decides on the element's
	/// text from the region code, an option child and diagnosi.
	/// </summary>
	private static void WriteCodDiagnosi(XmlQueryRuntime runtime, XPathNavigator context, XPathNavigator opzione_icd9, XPathNavigator diagnosi, XPathNavigator motivo, XPathNavigator testata_2, XPathNavigator referring_doctor_contratto, XPathNavigator codRegioneAppartenenza, XPathNavigator codRegione, XPathNavigator io_id_paziente) {
		// runtime.Output is read once here, because the local output is later pointed at fragment
		// writers.
		XmlQueryOutput output = runtime.Output;

		// "true" when the first or, failing that, the second farmaco of a farmaci row has lista_56 "true"
		bool keyFound = false;
		// Pass 1 checks the first keyed entry of every row in every document before pass 2 looks
		// at any second entry. For example, if row A's first entry has no "true" value and row B's
		// first entry has one, the flag is set in pass 1 and pass 2 never runs.
		for (int keyPosition = 1; keyPosition <= 2 && !keyFound; keyPosition++) {
			XPathNavigator keyRoot = SyncToNavigator(null, context);
			keyRoot.MoveToRoot();
			ElementContentIterator keyDocs = default(ElementContentIterator);
			// The search starts at the root, so it covers the whole input whatever node context
			// is.
			keyDocs.Create(keyRoot, runtime.GetAtomizedName(5), runtime.GetAtomizedName(1));
			while (!keyFound && keyDocs.MoveNext()) {
				ElementContentIterator keyRows = default(ElementContentIterator);
				keyRows.Create(keyDocs.Current, runtime.GetAtomizedName(46), runtime.GetAtomizedName(1));
				while (!keyFound && keyRows.MoveNext()) {
					int position = 0;
					ElementContentIterator keys = default(ElementContentIterator);
					keys.Create(keyRows.Current, runtime.GetAtomizedName(47), runtime.GetAtomizedName(1));
					// position counts keyed children within one row only, and the loop stops once
					// it is past keyPosition, so later entries are never read.
					while (!keyFound && keys.MoveNext()) {
						position++;
						if (position > keyPosition) break;
						if (position == keyPosition) {
							ElementContentIterator keyValues = default(ElementContentIterator);
							keyValues.Create(keys.Current, runtime.GetAtomizedName(50), runtime.GetAtomizedName(1));
							// One matching child is enough. The comparison is exact, so "True" or
							// " true" does not count.
							while (keyValues.MoveNext()) {
								if (string.Equals(keyValues.Current.Value, "true")) {
									keyFound = true;
									break;
								}
							}
						}
					}
				}
			}
		}
		// The boolean becomes a one-text fragment so it can be passed and compared like the
		// navigator parameters.
		XPathNavigator farmaciLista56 = runtime.TextRtfConstruction(keyFound ? "true" : "false", "file:///c:/My_Projects_GIT/MilleCommons/Eu.Teltaza.MilleCommons.Utility/Sources/MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF.xsl");

		// "true" when the codice_atc of the first or, failing that, the second farmaco starts with J01
		bool antibioticFound = false;
		// Unlike the flag above, each pass takes the code only from the first row whose entry at
		// that position has a code child, and tests that single value. Codes in later rows at the
		// same position are not examined.
		for (int codePosition = 1; codePosition <= 2 && !antibioticFound; codePosition++) {
			string productCode = "";
			bool codeFound = false;
			XPathNavigator codeRoot = SyncToNavigator(null, context);
			codeRoot.MoveToRoot();
			ElementContentIterator codeDocs = default(ElementContentIterator);
			codeDocs.Create(codeRoot, runtime.GetAtomizedName(5), runtime.GetAtomizedName(1));
			while (!codeFound && codeDocs.MoveNext()) {
				ElementContentIterator codeRows = default(ElementContentIterator);
				codeRows.Create(codeDocs.Current, runtime.GetAtomizedName(46), runtime.GetAtomizedName(1));
				while (!codeFound && codeRows.MoveNext()) {
					int position = 0;
					ElementContentIterator codeKeys = default(ElementContentIterator);
					codeKeys.Create(codeRows.Current, runtime.GetAtomizedName(47), runtime.GetAtomizedName(1));
					while (codeKeys.MoveNext()) {
						position++;
						if (position > codePosition) break;
						if (position == codePosition) {
							ElementContentIterator codes = default(ElementContentIterator);
							codes.Create(codeKeys.Current, runtime.GetAtomizedName(51), runtime.GetAtomizedName(1));
							if (codes.MoveNext()) {
								productCode = codes.Current.Value;
								codeFound = true;
								break;
							}
						}
					}
				}
			}
			// Substring is 1-based with length 3. A code "J01CA" gives "J01" and sets the flag,
			// while an empty or shorter code such as "J0" never matches.
			antibioticFound = string.Equals(XsltFunctions.Substring(productCode, 1d, 3d), "J01");
		}
		XPathNavigator farmaciListaAntibiotici = runtime.TextRtfConstruction(antibioticFound ? "true" : "false", "file:///c:/My_Projects_GIT/MilleCommons/Eu.Teltaza.MilleCommons.Utility/Sources/MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF.xsl");

		// The element is opened on the main writer, but its text is built later in a fragment and
		// copied in at the end.
		output.WriteStartElementLocalName("CodDiagnosi");
		output.WriteNamespaceDeclarationUnchecked("tool", "http://tools.example/xslt-tools");
		output.StartElementContentUnchecked();
		// Keeps the main writer, because output is replaced by the fragment writer at
		// StartRtfConstruction below, while elementOutput still targets CodDiagnosi.
		XmlQueryOutput elementOutput = output;

		// Goes up two levels from context and takes the value from the first problem entry, in
		// document order, that has the wanted child. If context has no parent or grandparent, the
		// value stays empty.
		string icd9Value = "";
		XPathNavigator icd9Parent = SyncToNavigator(null, context);
		if (icd9Parent.MoveToParent()) {
			XPathNavigator icd9GrandParent = SyncToNavigator(null, icd9Parent);
			if (icd9GrandParent.MoveToParent()) {
				bool icd9Found = false;
				ElementContentIterator icd9Problemi = default(ElementContentIterator);
				icd9Problemi.Create(icd9GrandParent, runtime.GetAtomizedName(52), runtime.GetAtomizedName(1));
				while (!icd9Found && icd9Problemi.MoveNext()) {
					ElementContentIterator icd9Problema = default(ElementContentIterator);
					icd9Problema.Create(icd9Problemi.Current, runtime.GetAtomizedName(53), runtime.GetAtomizedName(1));
					while (icd9Problema.MoveNext()) {
						ElementContentIterator icd9Fields = default(ElementContentIterator);
						icd9Fields.Create(icd9Problema.Current, runtime.GetAtomizedName(54), runtime.GetAtomizedName(1));
						if (icd9Fields.MoveNext()) {
							icd9Value = icd9Fields.Current.Value;
							icd9Found = true;
							break;
						}
					}
				}
			}
		}
		// NormalizeSpace trims and collapses whitespace, so "  X1  " becomes "X1" before the
		// comparisons below.
		XPathNavigator codiceIcd9 = runtime.TextRtfConstruction(XsltFunctions.NormalizeSpace(icd9Value), "file:///c:/My_Projects_GIT/MilleCommons/Eu.Teltaza.MilleCommons.Utility/Sources/MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF.xsl");

		// This is the same walk as for ICD9 but reads another child, so the two values can come
		// from different entries when the first entry lacks one of them.
		string tipoEsenzioneValue = "";
		XPathNavigator esenzioneParent = SyncToNavigator(null, context);
		if (esenzioneParent.MoveToParent()) {
			XPathNavigator esenzioneGrandParent = SyncToNavigator(null, esenzioneParent);
			if (esenzioneGrandParent.MoveToParent()) {
				bool esenzioneFound = false;
				ElementContentIterator esenzioneProblemi = default(ElementContentIterator);
				esenzioneProblemi.Create(esenzioneGrandParent, runtime.GetAtomizedName(52), runtime.GetAtomizedName(1));
				while (!esenzioneFound && esenzioneProblemi.MoveNext()) {
					ElementContentIterator esenzioneProblema = default(ElementContentIterator);
					esenzioneProblema.Create(esenzioneProblemi.Current, runtime.GetAtomizedName(53), runtime.GetAtomizedName(1));
					while (esenzioneProblema.MoveNext()) {
						ElementContentIterator esenzioneFields = default(ElementContentIterator);
						esenzioneFields.Create(esenzioneProblema.Current, runtime.GetAtomizedName(55), runtime.GetAtomizedName(1));
						if (esenzioneFields.MoveNext()) {
							tipoEsenzioneValue = esenzioneFields.Current.Value;
							esenzioneFound = true;
							break;
						}
					}
				}
			}
		}
		XPathNavigator tipoEsenzione = runtime.TextRtfConstruction(XsltFunctions.NormalizeSpace(tipoEsenzioneValue), "file:///c:/My_Projects_GIT/MilleCommons/Eu.Teltaza.MilleCommons.Utility/Sources/MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF.xsl");

		// From here until EndRtfConstruction, text goes into a temporary fragment and output
		// refers to that fragment's writer.
		runtime.StartRtfConstruction("file:///c:/My_Projects_GIT/MilleCommons/Eu.Teltaza.MilleCommons.Utility/Sources/MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF.xsl", out output);

		// This is set when any matching child of context itself has exactly the value "1".
		bool optionSelected = false;
		ElementContentIterator options = default(ElementContentIterator);
		options.Create(context, runtime.GetAtomizedName(56), runtime.GetAtomizedName(1));
		while (options.MoveNext()) {
			if (string.Equals(options.Current.Value, "1")) {
				optionSelected = true;
				break;
			}
		}

		// For region "160", the ICD9 value is written whenever the option is set, without checking
		// diagnosi. Other regions go through the stricter check below. With no option set nothing
		// is written, and CodDiagnosi ends up empty.
		if (string.Equals(codRegione.Value, "160")) {
			if (optionSelected) {
				output.WriteStringUnchecked(codiceIcd9.Value);
			}
		}
		else if (optionSelected) {
			// The value stays empty unless every condition holds, so a mismatch writes an empty
			// string instead of skipping the write.
			string exemptionCode = "";
			if (XsltFunctions.NormalizeSpace(diagnosi.Value).Length > 0) {
				// diagnosi must equal the exemption value, or ICD9 and exemption joined by one
				// space. For example, ICD9 "X1" and exemption "E2" accept diagnosi "E2" or "X1 E2"
				// but not "X1  E2", because diagnosi itself is not normalized.
				if (string.Equals(tipoEsenzione.Value, diagnosi.Value) || string.Equals(diagnosi.Value, string.Concat(codiceIcd9.Value, " ", tipoEsenzione.Value))) {
					int sectionCount = 0;
					XPathNavigator countParent = SyncToNavigator(null, context);
					if (countParent.MoveToParent()) {
						XPathNavigator countGrandParent = SyncToNavigator(null, countParent);
						if (countGrandParent.MoveToParent()) {
							ElementContentIterator countProblemi = default(ElementContentIterator);
							countProblemi.Create(countGrandParent, runtime.GetAtomizedName(52), runtime.GetAtomizedName(1));
							// Counting stops at 2, since only whether there is exactly one problem
							// entry matters. With two or more entries the ICD9 value is not used.
							while (sectionCount <= 1 && countProblemi.MoveNext()) {
								ElementContentIterator countProblema = default(ElementContentIterator);
								countProblema.Create(countProblemi.Current, runtime.GetAtomizedName(53), runtime.GetAtomizedName(1));
								while (sectionCount <= 1 && countProblema.MoveNext()) {
									sectionCount++;
								}
							}
						}
					}
					if (sectionCount == 1) {
						exemptionCode = codiceIcd9.Value;
					}
				}
			}
			output.WriteStringUnchecked(exemptionCode);
		}

		// Ending the fragment hands the previous writer back in output, which is why the next
		// WriteEndElement closes CodDiagnosi. The fragment's text goes in through elementOutput.
		elementOutput.WriteStringUnchecked(runtime.EndRtfConstruction(out output).Value);
		output.WriteEndElement();
		// The first argument is the OR of the two flags, and is "false" only when neither is
		// "true". For example, lista_56 "false" and antibiotics "true" give "true". Arguments are
		// matched by position, so WriteFarmaci's parameter order must stay in step.
		WriteFarmaci(runtime, context, runtime.TextRtfConstruction((!string.Equals(farmaciLista56.Value, "true") && !string.Equals(farmaciListaAntibiotici.Value, "true")) ? "false" : "true", "file:///c:/My_Projects_GIT/MilleCommons/Eu.Teltaza.MilleCommons.Utility/Sources/MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF.xsl"), farmaciListaAntibiotici, farmaciLista56, io_id_paziente, codRegione, codRegioneAppartenenza, referring_doctor_contratto, testata_2, motivo, diagnosi, opzione_icd9);
	}
	/// <summary>
	/// Writes the siblings that follow CodDiagnosi: DescrizioneDiagnosi, DataCompilazione, an empty
	/// OpzioniRequest, and ElencoPrescrizioni with one Prescrizione per prescription child of
	/// context. Each prescription is joined to the document's keyed entries by its id attribute.
	/// </summary>
	private static void WriteFarmaci(XmlQueryRuntime runtime, XPathNavigator context, XPathNavigator farmaci_stampa_icd9, XPathNavigator farmaci_lista_antibiotici, XPathNavigator farmaci_lista_56, XPathNavigator io_id_paziente, XPathNavigator codRegione, XPathNavigator codRegioneAppartenenza, XPathNavigator referring_doctor_contratto, XPathNavigator testata_2, XPathNavigator motivo, XPathNavigator diagnosi, XPathNavigator opzione_icd9) {
		XmlQueryOutput output = runtime.Output;
		output.WriteStartElementLocalName("DescrizioneDiagnosi");
		output.WriteNamespaceDeclarationUnchecked("tool", "http://tools.example/xslt-tools");
		output.StartElementContentUnchecked();
		// diagnosi is written as is, with no whitespace normalization.
		output.WriteStringUnchecked(diagnosi.Value);
		output.WriteEndElement();
		output.WriteStartElementLocalName("DataCompilazione");
		output.WriteNamespaceDeclarationUnchecked("tool", "http://tools.example/xslt-tools");
		output.StartElementContentUnchecked();

		// The date comes from the first item under the document element that has the date child.
		// The time below is found the same way, separately, so the two can come from different
		// items.
		string creationDate = "";
		bool dateFound = false;
		XPathNavigator dateRoot = SyncToNavigator(null, context);
		dateRoot.MoveToRoot();
		ElementContentIterator dateDocs = default(ElementContentIterator);
		dateDocs.Create(dateRoot, runtime.GetAtomizedName(5), runtime.GetAtomizedName(1));
		while (!dateFound && dateDocs.MoveNext()) {
			ElementContentIterator dateItems = default(ElementContentIterator);
			dateItems.Create(dateDocs.Current, runtime.GetAtomizedName(13), runtime.GetAtomizedName(1));
			while (dateItems.MoveNext()) {
				ElementContentIterator dateTexts = default(ElementContentIterator);
				dateTexts.Create(dateItems.Current, runtime.GetAtomizedName(57), runtime.GetAtomizedName(1));
				if (dateTexts.MoveNext()) {
					creationDate = dateTexts.Current.Value;
					dateFound = true;
					break;
				}
			}
		}

		string creationTime = "";
		bool timeFound = false;
		XPathNavigator timeRoot = SyncToNavigator(null, context);
		timeRoot.MoveToRoot();
		ElementContentIterator timeDocs = default(ElementContentIterator);
		timeDocs.Create(timeRoot, runtime.GetAtomizedName(5), runtime.GetAtomizedName(1));
		while (!timeFound && timeDocs.MoveNext()) {
			ElementContentIterator timeItems = default(ElementContentIterator);
			timeItems.Create(timeDocs.Current, runtime.GetAtomizedName(13), runtime.GetAtomizedName(1));
			while (timeItems.MoveNext()) {
				ElementContentIterator timeTexts = default(ElementContentIterator);
				timeTexts.Create(timeItems.Current, runtime.GetAtomizedName(58), runtime.GetAtomizedName(1));
				if (timeTexts.MoveNext()) {
					creationTime = timeTexts.Current.Value;
					timeFound = true;
					break;
				}
			}
		}
		// Both parts are normalized and joined by one space, so "D" and "T" give "D T". If both
		// are missing, the content is a single space.
		output.WriteStringUnchecked(string.Concat(XsltFunctions.NormalizeSpace(creationDate), " ", XsltFunctions.NormalizeSpace(creationTime)));
		output.WriteEndElement();
		// This element gets only its namespace declaration and no content.
		output.WriteStartElementLocalName("OpzioniRequest");
		output.WriteNamespaceDeclarationUnchecked("tool", "http://tools.example/xslt-tools");
		output.WriteEndElement();
		output.WriteStartElementLocalName("ElencoPrescrizioni");
		output.WriteNamespaceDeclarationUnchecked("tool", "http://tools.example/xslt-tools");

		// The counter is 1-based, runs across all groups without resetting, and is passed on as
		// num_riga.
		int prescriptionPosition = 0;
		XPathNavigator attributeNavigator = null;
		// This sequence is shared across prescriptions. CreateOrReuse empties it before each use,
		// so descriptions from the previous prescription do not carry over.
		XmlQueryNodeSequence descriptions = null;
		ElementContentIterator prescriptionGroups = default(ElementContentIterator);
		prescriptionGroups.Create(context, runtime.GetAtomizedName(59), runtime.GetAtomizedName(1));
		while (prescriptionGroups.MoveNext()) {
			ElementContentIterator prescriptions = default(ElementContentIterator);
			prescriptions.Create(prescriptionGroups.Current, runtime.GetAtomizedName(60), runtime.GetAtomizedName(1));
			while (prescriptions.MoveNext()) {
				prescriptionPosition++;
				XPathNavigator prescription = prescriptions.Current;
				output.WriteStartElementLocalName("Prescrizione");
				attributeNavigator = SyncToNavigator(attributeNavigator, prescription);
				// A missing id attribute gives empty text. This value is the join key for every
				// lookup below.
				XPathNavigator idFarmaco = runtime.TextRtfConstruction((!attributeNavigator.MoveToAttribute(runtime.GetAtomizedName(61), runtime.GetAtomizedName(1))) ? "" : (attributeNavigator.Value), "file:///c:/My_Projects_GIT/MilleCommons/Eu.Teltaza.MilleCommons.Utility/Sources/MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF.xsl");

				// Builds a marker fragment that holds "si" when some keyed entry with the same id
				// has a type child equal to "A", and is otherwise empty.
				runtime.StartRtfConstruction("file:///c:/My_Projects_GIT/MilleCommons/Eu.Teltaza.MilleCommons.Utility/Sources/MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF.xsl", out output);
				bool typeFound = false;
				XPathNavigator typeKeyNavigator = null;
				XPathNavigator typeRoot = SyncToNavigator(null, prescription);
				typeRoot.MoveToRoot();
				ElementContentIterator typeDocs = default(ElementContentIterator);
				typeDocs.Create(typeRoot, runtime.GetAtomizedName(5), runtime.GetAtomizedName(1));
				while (!typeFound && typeDocs.MoveNext()) {
					ElementContentIterator typeRows = default(ElementContentIterator);
					typeRows.Create(typeDocs.Current, runtime.GetAtomizedName(46), runtime.GetAtomizedName(1));
					while (!typeFound && typeRows.MoveNext()) {
						ElementContentIterator typeKeys = default(ElementContentIterator);
						typeKeys.Create(typeRows.Current, runtime.GetAtomizedName(47), runtime.GetAtomizedName(1));
						while (!typeFound && typeKeys.MoveNext()) {
							typeKeyNavigator = SyncToNavigator(typeKeyNavigator, typeKeys.Current);
							// An entry without the id attribute never matches. Rows in all
							// documents are searched until a matching entry of type "A" turns up.
							if (typeKeyNavigator.MoveToAttribute(runtime.GetAtomizedName(61), runtime.GetAtomizedName(1)) && string.Equals(typeKeyNavigator.Value, idFarmaco.Value)) {
								ElementContentIterator productTypes = default(ElementContentIterator);
								productTypes.Create(typeKeys.Current, runtime.GetAtomizedName(62), runtime.GetAtomizedName(1));
								while (productTypes.MoveNext()) {
									if (string.Equals(productTypes.Current.Value, "A")) {
										typeFound = true;
										break;
									}
								}
							}
						}
					}
				}
				if (typeFound) {
					output.WriteStringUnchecked("si");
				}
				XPathNavigator farmacoTipoA = runtime.EndRtfConstruction(out output);

				// CodProdPrest is always written. For type A its content is never started, so it
				// stays empty.
				output.WriteStartElementLocalName("CodProdPrest");
				if (!string.Equals(farmacoTipoA.Value, "si")) {
					output.StartElementContentUnchecked();
					string productCode = "";
					bool codeFound = false;
					XPathNavigator codeKeyNavigator = null;
					XPathNavigator codeRoot = SyncToNavigator(null, prescription);
					codeRoot.MoveToRoot();
					ElementContentIterator codeDocs = default(ElementContentIterator);
					codeDocs.Create(codeRoot, runtime.GetAtomizedName(5), runtime.GetAtomizedName(1));
					while (!codeFound && codeDocs.MoveNext()) {
						ElementContentIterator codeRows = default(ElementContentIterator);
						codeRows.Create(codeDocs.Current, runtime.GetAtomizedName(46), runtime.GetAtomizedName(1));
						while (!codeFound && codeRows.MoveNext()) {
							ElementContentIterator codeKeys = default(ElementContentIterator);
							codeKeys.Create(codeRows.Current, runtime.GetAtomizedName(47), runtime.GetAtomizedName(1));
							// Matching entries without a code child are skipped and the search
							// goes on. The first matching entry that has one supplies the code,
							// and the result is empty when none does.
							while (codeKeys.MoveNext()) {
								codeKeyNavigator = SyncToNavigator(codeKeyNavigator, codeKeys.Current);
								if (codeKeyNavigator.MoveToAttribute(runtime.GetAtomizedName(61), runtime.GetAtomizedName(1)) && string.Equals(codeKeyNavigator.Value, idFarmaco.Value)) {
									ElementContentIterator codes = default(ElementContentIterator);
									codes.Create(codeKeys.Current, runtime.GetAtomizedName(48), runtime.GetAtomizedName(1));
									if (codes.MoveNext()) {
										productCode = codes.Current.Value;
										codeFound = true;
										break;
									}
								}
							}
						}
					}
					output.WriteStringUnchecked(productCode);
				}
				output.WriteEndElement();

				// The same type-A rule applies as for CodProdPrest.
				output.WriteStartElementLocalName("DescrProdPrest");
				if (!string.Equals(farmacoTipoA.Value, "si")) {
					output.StartElementContentUnchecked();
					XmlQueryOutput descriptionOutput = output;
					runtime.StartRtfConstruction("file:///c:/My_Projects_GIT/MilleCommons/Eu.Teltaza.MilleCommons.Utility/Sources/MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF.xsl", out output);
					// Unlike the single-value lookups, this collects the description children of
					// every matching entry in every row with no early exit, so a duplicated id
					// contributes several descriptions.
					descriptions = XmlQueryNodeSequence.CreateOrReuse(descriptions);
					XPathNavigator descriptionKeyNavigator = null;
					XPathNavigator descriptionRoot = SyncToNavigator(null, prescription);
					descriptionRoot.MoveToRoot();
					ElementContentIterator descriptionDocs = default(ElementContentIterator);
					descriptionDocs.Create(descriptionRoot, runtime.GetAtomizedName(5), runtime.GetAtomizedName(1));
					while (descriptionDocs.MoveNext()) {
						ElementContentIterator descriptionRows = default(ElementContentIterator);
						descriptionRows.Create(descriptionDocs.Current, runtime.GetAtomizedName(46), runtime.GetAtomizedName(1));
						while (descriptionRows.MoveNext()) {
							ElementContentIterator descriptionKeys = default(ElementContentIterator);
							descriptionKeys.Create(descriptionRows.Current, runtime.GetAtomizedName(47), runtime.GetAtomizedName(1));
							while (descriptionKeys.MoveNext()) {
								descriptionKeyNavigator = SyncToNavigator(descriptionKeyNavigator, descriptionKeys.Current);
								if (descriptionKeyNavigator.MoveToAttribute(runtime.GetAtomizedName(61), runtime.GetAtomizedName(1)) && string.Equals(descriptionKeyNavigator.Value, idFarmaco.Value)) {
									ElementContentIterator descriptionTexts = default(ElementContentIterator);
									descriptionTexts.Create(descriptionKeys.Current, runtime.GetAtomizedName(63), runtime.GetAtomizedName(1));
									while (descriptionTexts.MoveNext()) {
										descriptions.AddClone(descriptionTexts.Current);
									}
								}
							}
						}
					}
					// The fragment's text, as written by WriteStringValue, becomes
					// DescrProdPrest's content through descriptionOutput, the writer saved before
					// the fragment began.
					WriteStringValue(runtime, descriptions);
					descriptionOutput.WriteStringUnchecked(runtime.EndRtfConstruction(out output).Value);
				}
				output.WriteEndElement();

				// This fragment holds "si" when the first description of the first matching entry
				// contains the registered-trademark sign, and is otherwise empty. It is passed on
				// as non_sostituibile.
				runtime.StartRtfConstruction("file:///c:/My_Projects_GIT/MilleCommons/Eu.Teltaza.MilleCommons.Utility/Sources/MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF.xsl", out output);
				string productDescription = "";
				bool productDescriptionFound = false;
				XPathNavigator markKeyNavigator = null;
				XPathNavigator markRoot = SyncToNavigator(null, prescription);
				markRoot.MoveToRoot();
				ElementContentIterator markDocs = default(ElementContentIterator);
				markDocs.Create(markRoot, runtime.GetAtomizedName(5), runtime.GetAtomizedName(1));
				while (!productDescriptionFound && markDocs.MoveNext()) {
					ElementContentIterator markRows = default(ElementContentIterator);
					markRows.Create(markDocs.Current, runtime.GetAtomizedName(46), runtime.GetAtomizedName(1));
					while (!productDescriptionFound && markRows.MoveNext()) {
						ElementContentIterator markKeys = default(ElementContentIterator);
						markKeys.Create(markRows.Current, runtime.GetAtomizedName(47), runtime.GetAtomizedName(1));
						while (markKeys.MoveNext()) {
							markKeyNavigator = SyncToNavigator(markKeyNavigator, markKeys.Current);
							if (markKeyNavigator.MoveToAttribute(runtime.GetAtomizedName(61), runtime.GetAtomizedName(1)) && string.Equals(markKeyNavigator.Value, idFarmaco.Value)) {
								ElementContentIterator markTexts = default(ElementContentIterator);
								markTexts.Create(markKeys.Current, runtime.GetAtomizedName(63), runtime.GetAtomizedName(1));
								if (markTexts.MoveNext()) {
									productDescription = markTexts.Current.Value;
									productDescriptionFound = true;
									break;
								}
							}
						}
					}
				}
				// Contains is case-sensitive, and an empty or missing description never matches.
				if (XsltFunctions.Contains(productDescription, "®")) {
					output.WriteStringUnchecked("si");
				}
				// EndRtfConstruction runs while the arguments are evaluated, so the main writer is
				// current again and Quantita and NonSost are written inside Prescrizione before it
				// is closed below. farmacoTipoA becomes solo_principio_attivo, idFarmaco becomes
				// io_id_prescrizione, and the counter becomes num_riga.
				WriteQuantitaNonSost(runtime, prescription, runtime.EndRtfConstruction(out output), farmacoTipoA, idFarmaco, prescriptionPosition, opzione_icd9, diagnosi, motivo, testata_2, referring_doctor_contratto, codRegioneAppartenenza, codRegione, io_id_paziente, farmaci_lista_56, farmaci_lista_antibiotici, farmaci_stampa_icd9);
				output.WriteEndElement();
			}
		}
		// Closes ElencoPrescrizioni, which is written even when there are no prescriptions.
		output.WriteEndElement();
	}
	/// <summary>
	/// Writes the last two children of one Prescrizione, using runtime.Output as restored by the
	/// caller. Here context is the prescription element.
	/// </summary>
	private static void WriteQuantitaNonSost(XmlQueryRuntime runtime, XPathNavigator context, XPathNavigator non_sostituibile, XPathNavigator solo_principio_attivo, XPathNavigator io_id_prescrizione, double num_riga, XPathNavigator opzione_icd9, XPathNavigator diagnosi, XPathNavigator motivo, XPathNavigator testata_2, XPathNavigator referring_doctor_contratto, XPathNavigator codRegioneAppartenenza, XPathNavigator codRegione, XPathNavigator io_id_paziente, XPathNavigator farmaci_lista_56, XPathNavigator farmaci_lista_antibiotici, XPathNavigator farmaci_stampa_icd9) {
		XmlQueryOutput output = runtime.Output;
		output.WriteStartElementLocalName("Quantita");
		output.StartElementContentUnchecked();
		// Quantita's text is the Value of what ChildText returns for the prescription element.
		output.WriteStringUnchecked(ChildText(runtime, context, 69).Value);
		output.WriteEndElement();
		output.WriteStartElementLocalName("NonSost");
		output.StartElementContentUnchecked();
		// NonSost is either "si" or empty, as decided in WriteFarmaci by the trademark-sign test.
		output.WriteStringUnchecked(non_sostituibile.Value);
		output.WriteEndElement();
	}
}
