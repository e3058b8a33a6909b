/*
 * Local store of passports keyed by provider id, persisted as one JSON file in a given directory.
 * Load and save return Async values that wrap the file work. Load falls back to an empty passbook
 * when the file is absent or fails to parse, and save swallows any exception, so persistence
 * failures never reach callers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Alsanor.Foundation.IO;
using Alsanor.Foundation.Json;
using Alsanor.Lambda.Control.Concurrent;
using Alsanor.Lambda.Control.Monad;
using Alsanor.Lambda.Data;

namespace Alsanor.Services.Identity {
    public class PassBook {
        /// <summary>
        /// Load and save both combine this name with the directory they are given.
        /// </summary>
        private static string FILE_NAME = "Alsanor.Identity.Passbook.json";
        public PassBook() {
            Identities = new Dictionary<string, Passport>();
        }

        public static Async<Unit> SavePassbook(PassBook passbook, string directory) {
            return new Async<Unit>(() => {
                try {
                    // Written through AtomicFile; LoadPassbook checks the same path with
                    // AtomicFile's exists-and-recover call before reading it.
                    AtomicFile.WriteAllTextAtomic(
                        Path.Combine(directory, FILE_NAME),
                        JSON.Serialize(passbook, false, 1, ' '));
                }
                catch (Exception ) {
                    // ignored
                }

                return Unit.Default;
            });
        }

        public static Async<PassBook> LoadPassbook(string directory) {
            return new Async<PassBook>(() => {
                if (AtomicFile.ExistsAndRecoverFromAtomicWrite(Path.Combine(directory, FILE_NAME))) {
                    try {
                        return JSON.Deserialize<PassBook>(File.ReadAllText(Path.Combine(directory, FILE_NAME)));
                    }
                    catch (Exception ) {
                        return
                            new PassBook(); // if the passbook is corrputed we want to finish the process with a fresh book
                    }
                }
                return new PassBook();
            });
        }

        public Dictionary<string, Passport> Identities { get; set; }

        public Unit Add(Passport passport) {
            // One passport per provider: adding a passport for a ProviderId already present
            // replaces the stored one.
            Identities[passport.ProviderId] = passport;
            return Unit.Default;
        }

        public Unit Clear() {
            Identities.Clear();
            return Unit.Default;
        }

        public Maybe<Passport> GetIdentityOf(string id) {
            // Returns Nothing for an unknown provider id instead of throwing.
            return Identities.ContainsKey(id) ? Maybe.Just(Identities[id]) : Maybe.Nothing<Passport>();
        }

        public bool Remove(Passport passport) {
            // Matches on ProviderId only, so whatever passport is stored under that id is removed,
            // not just this instance; returns false when nothing was stored.
            return Identities.Remove(passport.ProviderId);
        }
    }
}
