/*
 * Keeps one application-wide recogniser behind a static property and turns each Recognise call
 * into a Page built from text. A call raises Recognising, pauses 200 ms, picks a text by how many
 * pages this instance has already produced, parses it with Page.CreateFromString, advances the
 * count and raises Recognised before returning the page. The first four calls yield four fixed
 * passages that continue one another; later calls all yield the same default string. Replacing the
 * current recogniser raises static events around the swap, while Abort only raises its two events
 * a second apart and leaves the count untouched.
 */
using System;
using System.Threading;

namespace BelsaVan.Model
{
    /// <summary>
    /// Represents the text recognition engines that can recognize texts from the scanned image.
    /// </summary>
    public class Recogniser
    {
        #region Static members

        /// <summary>
        /// Happens just before the current recogniser is replaced.
        /// </summary>
        public static event EventHandler CurrentRecogniserReplacing;

        /// <summary>
        /// Happens after the current recogniser has been replaced.
        /// </summary>
        public static event EventHandler CurrentRecogniserReplaced;

        /// <summary>
        /// The currently used recogniser.
        /// </summary>
        static Recogniser s_currentRecogniser = new Recogniser();

        #endregion

        #region Constructors

        /// <summary>
        /// Private, so instances come only from inside this class; the static field's initializer
        /// creates the one CurrentRecogniser starts with, and the setter can later swap in another
        /// or null.
        /// </summary>
        private Recogniser()
        {
        }

        /// <summary>
        /// Page orientations a recogniser can report; nothing here maps an image to one, and
        /// LastPageOrientation returns the same member on every call.
        /// </summary>
        public enum PageOrientation
        {
            Portrait,
            PortraitUpsideDown,
            Landscape,
            LandscapeUpsideDown
        };

        #endregion

        #region Events definition

        /// <summary>
        /// Happens when the current recogniser is just about to be replaced.
        /// </summary>
        static void OnCurrentRecogniserReplacing()
        {
            // The sender is the recogniser still in the field, which is the one about to be
            // replaced, because the setter calls this before assigning.
            if (CurrentRecogniserReplacing != null)
            {
                CurrentRecogniserReplacing(s_currentRecogniser, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Happens when the current recogniser was replace.
        /// </summary>
        static void OnCurrentRecogniserReplaced()
        {
            if (CurrentRecogniserReplaced != null)
            {
                // By the time this runs the field holds the new recogniser, so handlers receive it
                // as sender and can attach to its instance events.
                CurrentRecogniserReplaced(s_currentRecogniser, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Happens just before the recogniser start to recognize.
        /// </summary>
        public event EventHandler Recognising;

        /// <summary>
        /// Happens after the recogniser has successfully or failed to recognize one page.
        /// </summary>
        public event EventHandler Recognised;

        /// <summary>
        /// Happens when the recognition process is just about to be aborted.
        /// </summary>
        public event EventHandler Aborting;

        /// <summary>
        /// Happens when the recognition process has already been aborted.
        /// </summary>
        public event EventHandler Aborted;

        /// <summary>
        /// The four raisers below share one pattern: nothing happens when no handler is attached;
        /// otherwise the attached handlers get this instance and EventArgs.Empty, so no page or
        /// error detail travels with the event.
        /// </summary>
        private void OnRecognising()
        {
            if (Recognising != null)
            {
                Recognising(this, EventArgs.Empty);
            }
        }

        private void OnRecognised()
        {
            if (Recognised != null)
            {
                Recognised(this, EventArgs.Empty);
            }
        }

        private void OnAborting()
        {
            if (Aborting != null)
            {
                Aborting(this, EventArgs.Empty);
            }
        }

        private void OnAborted()
        {
            if (Aborted != null)
            {
                Aborted(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Public methods and properties

        /// <summary>
        /// The current recogniser that used by application. 
        /// </summary>
        public static Recogniser CurrentRecogniser
        {
            set
            {
                // Replacing fires only when there was a recogniser before, and Replaced only when
                // the new one is not null. Swapping A for B raises both, setting null raises just
                // Replacing, and setting from null raises just Replaced.
                if (s_currentRecogniser != null)
                {
                    OnCurrentRecogniserReplacing();
                }
                // There is no equality check, so assigning the same instance again raises both
                // events.
                s_currentRecogniser = value;

                if (s_currentRecogniser != null)
                {
                    OnCurrentRecogniserReplaced();
                }
            }

            get
            {
                // Starts as the instance created at type initialization and is null only if null
                // was assigned.
                return s_currentRecogniser;
            }
        }

        /// <summary>
        /// Per-instance count of pages produced. It picks the text in Recognise and is only ever
        /// incremented, so a fresh instance starts again at the first passage.
        /// </summary>
        private int m_pageCount = 0;

        /// <summary>
        /// Recognise one page.
        /// </summary>
        public Page Recognise(PageImage pageImage)
        {
            // Handlers run synchronously on the caller's thread before the pause, so a slow
            // handler delays the page.
            OnRecognising();
            // Blocks the calling thread for 200 ms, so the whole call takes at least this long
            // plus handler time.
            Thread.Sleep(200);

            // This value is kept whenever m_pageCount is outside 0–3, so the fifth call onward all
            // parse this same string.
            String text ="default placeholder"; 

            // Lines starting with "^" in these texts are headings, which Page.CreateFromString
            // marks as such on the page. Consecutive cases continue
            // each other mid-sentence and mid-word, so they only read correctly in order.
            switch (m_pageCount)
            {
                // Case 0 opens with a heading line and ends on a sentence cut off at a colon; case
                // 1's first line is the quoted reply that completes it.
                case 0:
		// Verbatim string: its line breaks are the ones stored in this source file, so the
		// separators Page.CreateFromString sees depend on the file's line endings, and any
		// indentation added to continuation lines would become part of the text.
		text = @"^Bastian nähert sich dem Änderhaus
Während Bastian auf das Haus zuging, beobachtete er, dass es in einer stetigen, langsamen Veränderung war. Etwa mit der Geruhsamkeit, mit der eine Schnecke ihre Fühler hervorschiebt, bildete sich auf der rechten Seite ein kleiner Auswuchs, der allmählich zu einem Erkertürmchen wurde. Zugleich schloss sich auf der linken Seite ein Fenster und verschwand nach und nach. Aus dem Dach wuchs ein Schornstein hervor, und über der Haustür bildete sich ein Balkönchen mit Gitterbalustrade.
Bastian war stehen geblieben und beobachtete die fortwährenden Veränderungen mit Staunen und Belustigung. Jetzt war ihm klar. warum dieses Haus den Namen »Änderhaus« trug.
^Die Stimme aus dem Änderhaus
Während er noch so stand, hörte er aus dem Inneren eine warme, schöne Frauenstimme singen:
»Hundert Jahre, lieber Gast,
warten wir auf dich.
Da du hergefunden hast,
bist du's sicherlich.
Dass du Durst und Hunger stillst,
alles steht bereit.
Alles, was du suchst und willst,
auch Geborgenheit,
Trost nach allem Leid.
Ob du gut warst oder schlecht,
wie du bist, so bist du recht,
denn dein Weg war weit.«
Ach, dachte Bastian, was für eine schöne Stimme! Ich wollte, das Lied würde mir gelten!
Die Stimme begann von neuem zu singen:
»Großer Herr, sei wieder klein!
Sei ein Kind und komm herein!
Steh nicht länger vor der Tür,
denn du bist willkommen hier!
Alles ist für dich bereit
schon seit langer Zeit.«
Die Stimme übte eine unwiderstehliche Anziehungskraft auf Bastian aus. Er war sicher, dass es eine sehr freundliche Person war, die da sang. Er klopfte also an die Tür, und die Stimme rief:";
break;
	 case 1:
// Contains two heading lines; the last sentence breaks off after "wenn du darauf" and resumes at
// the start of case 2.
text = @"»Herein! Herein, mein schöner Bub!«
^Die Bewohnerin des Änderhauses
Er öffnete die Tür und sah eine gemütliche, nicht sehr große Stube, durch deren Fenster die Sonne hereinschien. In der Mitte stand ein runder Tisch, gedeckt mit allerlei Schalen und Körben voll bunter Früchte, die Bastian nicht kannte. Am Tisch saß eine Frau, die selbst ein wenig aussah wie ein Apfel, so rotbackig und rund, so gesund und appetitlich.
Im allerersten Augenblick war Bastian fast überwältigt von dem Wunsch, mit ausgebreiteten Armen auf sie zuzulaufen und »Mama! Mama!« zu rufen. Aber er beherrschte sich. Seine Mama war tot und ganz gewiss nicht hier in Phantásien. Diese Frau hatte zwar dasselbe liebe Lächeln und dieselbe Vertrauen erweckende Art, einen anzusehen, aber die Ähnlichkeit war höchstens die einer Schwester. Seine Mutter war klein gewesen und diese Frau hier war groß und irgendwie imposant. Sie trug einen breiten Hut, der über und über voller Blumen und Früchte war, und auch ihr Kleid war aus einem farbenprächtigen geblümten Stoff.
Erst nachdem er es eine Weile betrachtet hatte, bemerkte er, dass es in Wirklichkeit ebenfalls aus Blättern, Blüten und Früchten war.
Während er so stand und sie ansah, überkam ihn ein Gefühl, wie er es schon lange, lange nicht mehr gekannt hatte. Er konnte sich nicht erinnern, wann und wo, er wusste nur, dass er sich manchmal so gefühlt hatte, als er noch klein war.
»Setz dich doch, mein schöner Bub!«, sagte die Frau und wies mit einer einladenden Handbewegung auf einen Stuhl. »Du wirst sicher hungrig sein, also iss erst einmal!«
»Entschuldigung«, antwortete Bastian, »du erwartest doch einen Gast. Aber ich bin nur ganz zufällig hier.«
»Tatsächlich?«, fragte die Frau und schmunzelte. »Na, das macht nichts. Deswegen kannst du doch trotzdem essen, nicht wahr? Ich werde dir inzwischen eine kleine Geschichte erzählen. Greif zu und lass dich nicht lang bitten!«
^Bastian nimmt Platz
Bastian zog seinen schwarzen Mantel aus, legte ihn über den Stuhl, setzte sich und griff zögernd nach einer Frucht. Ehe er hineinbiss, erkundigte er sich:
»Und du? Isst du nichts? Oder magst du kein Obst?«
Die Frau lachte laut und herzlich, Bastian wusste nicht worüber. »Gut«, sagte sie, nachdem sie sich gefasst hatte, »wenn du darauf";
	break;
   case 2:
	// Ends on the hyphenated fragment "Wunscher-", whose other half opens case 3, so the page
	// split falls inside one word.
	text = @"bestehst, will ich dir Gesellschaft leisten und auch etwas zu mir nehmen, aber auf meine Art. Erschrick nicht!«
Damit griff sie nach einer Gießkanne, die neben ihr auf dem Boden stand, hielt sie sich über den Kopf und begoss sich selbst. »Ah«, machte sie, »das erfrischt!«
Jetzt war es Bastian, der lachte. Dann biss er in die Frucht und stellte sogleich fest, dass er etwas so Gutes noch nie gegessen hatte. Danach aß er eine andere und die war sogar noch besser.
»Schmeckt's?«, fragte die Frau, die ihn aufmerksam beobachtete.
Bastian hatte den Mund voll und konnte nicht antworten, er kaute und nickte.
»Das freut mich«, meinte die Frau, »Ich habe mir auch besondere Mühe damit gegeben. Iss nur weiter, so viel du magst!«
Bastian griff nach einer neuen Frucht und die war nun erst vollends ein Fest. Er seufzte hingerissen.
^Die Geschichte
»Und nun will ich dir erzählen«, fuhr die Frau fort, »lass dich nur nicht beim Essen stören.«
Bastian musste sich Mühe geben ihren Worten zuzuhören, denn jede neue Frucht verursachte ihm neues Entzücken.
»Vor langer, langer Zeit«, begann die geblümte Frau, »war unsere Kindliche Kaiserin todkrank, denn sie brauchte einen neuen Namen und den konnte ihr nur ein Menschenkind geben. Aber Menschen kamen nicht mehr nach Phantásien, niemand wusste warum. Und wenn sie sterben musste, dann wäre es auch das Ende von Phantásien gewesen. Da kam eines Tages oder, besser gesagt, eines Nachts doch wieder ein Mensch - es war ein kleiner Bub und der gab der Kindlichen Kaiserin den Namen Mondenkind. Sie wurde wieder gesund und zum Dank versprach sie dem Buben, dass alle seine Wünsche in ihrem Reich Wirklichkeit werden sollten - so lange, bis er seinen Wahren Willen gefunden hätte. Von da an machte der kleine Bub eine lange Reise, von einem Wunsch zum anderen, und jeder erfüllte sich. Und jede Erfüllung führte ihn zu einem neuen Wunsch. Und es waren nicht nur gute Wünsche, sondern auch schlimme, aber die Kindliche Kaiserin macht keinen Unterschied, für sie gilt alles gleich und alles ist gleich wichtig in ihrem Reich. Und auch als schließlich der Elfenbeinturm dabei zerstört wurde, tat sie nichts, um es zu verhindern. Aber mit jeder Wunscher-";
		break;
	case 3:
		// Last passage in the sequence: one heading line, and the closing quoted sentence is
		// complete.
		text = @"füllung vergaß der kleine Bub einen Teil seiner Erinnerung an die Welt, aus der er gekommen war. Das machte ihm nicht viel aus, denn er wollte sowieso nicht dorthin zurück. So wünschte er sich weiter und weiter, aber nun hatte er fast alle seine Erinnerungen ausgegeben und ohne Erinnerungen kann man nichts mehr wünschen. Da war er schon beinahe kein Mensch mehr, sondern fast ein Phantásier geworden. Und seinen Wahren Willen kannte er noch immer nicht. Jetzt bestand die Gefahr, dass er auch noch seine letzten Erinnerungen aufbrauchen würde, ohne dahinter zu kommen. Und das würde bedeuten, dass er nie wieder in seine Welt zurückkehren könnte. Da führte ihn zuletzt sein Weg ins Änderhaus, damit er hier so lange bleiben sollte, bis er seinen Wahren Willen fände. Denn das Änderhaus heißt nicht nur so, weil es sich selbst verändert, sondern weil es auch den ändert, der in ihm wohnt. Und das war sehr wichtig für den kleinen Buben, denn bisher wollte er zwar immer ein anderer sein, als er war, aber er wollte sich nicht ändern.«
An dieser Stelle unterbrach sie sich, denn ihr Besucher hatte aufgehört zu kauen. Er hielt eine angebissene Frucht in der Hand und starrte die geblümte Frau mit offenem Mund an.
»Wenn sie dir nicht schmeckt«, meinte sie besorgt, »dann leg sie ruhig weg und nimm eine andere!«
»Wie?«, stotterte Bastian. »O nein, sie ist sehr gut.«
»Dann ist ja alles in Ordnung«, sagte die Frau zufrieden. »Aber ich habe vergessen zu sagen, wie der kleine Bub hieß, der im Änderhaus so lange schon erwartet wurde. Viele in Phantásien nannten ihn einfach nur den »Retter«, andere »den Ritter vom Siebenarmigen Leuchter« oder den »Großen Wissenden« oder auch »Herr und Gebieter«, aber sein wirklicher Name war Bastian Balthasar Bux.«
^Bastians Erkenntnis
Danach sah die Frau ihren Gast lange lächelnd an. Er schluckte ein paar Mal und sagte dann leise:
»So heiße ich.«
»Na, siehst du!«, meinte die Frau und schien kein bisschen überrascht.
Die Knospen auf ihrem Hut und an ihrem Kleid öffneten sich plötzlich alle gleichzeitig und blühten auf.
»Aber hundert jahre«, wandte Bastian unsicher ein, »bin ich doch noch gar nicht in Phantásien.«"; 
		break;
            }

            // If parsing throws, the count is not advanced and Recognised is not raised, though
            // Recognising already was; the next call retries the same passage.
            Page page = Page.CreateFromString(text);
            // Incremented after parsing, so the first call uses case 0 and the fourth uses case 3.
            m_pageCount++;

            // Raised before the page is returned, so handlers run while the caller is still
            // waiting for it.
            OnRecognised();

            return page;
        }

        /// <summary>
        /// Abort the recognition process.
        /// </summary>
        public void Abort()
        {
            // Shares no state with Recognise: m_pageCount and any page being built are untouched,
            // and the caller's thread waits one second between Aborting and Aborted.
            OnAborting();
            Thread.Sleep(1000);
            OnAborted();
        }

        /// <summary>
        /// The orientation of the document page being recognized.
        /// </summary>
        public PageOrientation LastPageOrientation
        {
            get
            {
                // Constant: the same member regardless of what was recognised or how many pages
                // were produced.
                return PageOrientation.PortraitUpsideDown;
            }
        }

        /// <summary>
        /// Gets a value to indicate whether the last recognised text have been dumpped to a file.
        /// Return false if no text file has been generated.
        /// </summary>
        public bool HasPageRecognised
        {
            get
            {
                // Always true, even before Recognise has been called.
                return true;
            }
        }

        /// <summary>
        /// Gets a value to indicate whether the current recogniser is in the recognizing process.
        /// </summary>
        public bool IsRecognising
        {
            get
            {
                // Always false, even while another thread is inside Recognise, since no flag is
                // set around that call.
                return false;
            }
        }
        #endregion
    }
}
