/*
 * Turns a JSON object of headlines, each holding an array of lines, into credit pages of at most
 * MAX_LINES_PER_PAGE lines. pageTitles and pageTexts are parallel lists, one entry per page.
 * Update appends to them and nothing clears them.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Solvovio
{
    public class Credits : ICredits, IUpdateable
    {
        const int MAX_LINES_PER_PAGE = 5;

        public Credits()
        {
            pageTitles = new List<string>();
            pageTexts = new List<string>();
        }

        public List<string> pageTitles { get; private set; }
        public List<string> pageTexts { get; private set; }

        public void Update(JSONNode data)
        {
            foreach (var headline in data.AsDictionary()) {
                pageTitles.Add(headline.Key);
                var linesCount = 1;
                var pageText = string.Empty;
                for (var j = 0; j < headline.Value.AsCollection().Count; j++) {
                    var entry = headline.Value.AsCollection()[j];
                    pageText += entry.AsString() + "\n";
                    if (j + 1 >= linesCount * MAX_LINES_PER_PAGE
                        && j < headline.Value.AsCollection().Count - 1) {
                        linesCount++;
                        pageTexts.Add(pageText);
                        // The headline is added again for each extra page to keep both lists the
                        // same length.
                        pageTitles.Add(headline.Key);
                        pageText = string.Empty;
                    }
                }

                // Closes the last page of the headline; a headline with no lines still gets one
                // empty page.
                pageTexts.Add(pageText);
            }
        }
    }
}
