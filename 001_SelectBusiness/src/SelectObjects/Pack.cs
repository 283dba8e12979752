/*
 * Splits a capacity requirement across a fixed number of units taken from a list of models, and
 * writes each model's unit count into its SuggestedPackNumber. SuggestPack first calculates every
 * model and keeps only those without a fatal error. It then uses one of three strategies: a single
 * model repeated, a greedy pick made unit by unit, or a search over pairs or triples of distinct
 * models. All comparisons use getPrimaryValue, and isDiff decides whether two models count as
 * different types. The models in aList are changed in place and nothing is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelectBusiness.SelectObjects
{
    public class Pack
    {
        /// <summary>
        /// totalNumberModels is the number of units to place and numberModelTypes is how many
        /// distinct models they may use. minimum is read only by the two- or three-type search.
        /// Every model in aList starts again at a count of zero.
        /// </summary>
        public static void  SuggestPack(ref List<BaseModel> aList, double requirement, double minimum
            , int numberModelTypes, int totalNumberModels
            , OpConditions opConditions, ProductClass prodCat)
        {
            List<BaseModel> listBeforeMin = new List<BaseModel>();
            int numModels;
            BaseModel b1, b2, b3, b1Min;
            Params calcParam;
            foreach (BaseModel b in aList)
            {
                b.SuggestedPackNumber = 0;
                // Models whose calculate result is at or above FirstFatalError are left out of
                // every strategy, so they keep the zero set just above.
                if (b.calculate(opConditions, prodCat) < ErrorCode.FirstFatalError)
                {
                    listBeforeMin.Add(b);
                }
            }
            numModels = listBeforeMin.Count;
            if (numModels == 0)
            {
                return;
            }
            b1 = listBeforeMin[0];
            // Every value compared below is HeatingCapacity when the requirement is for heating
            // and Capacity otherwise.
            calcParam = ((opConditions.CapRequirementType == CapacityRequirementType.Heating) ? Params.HeatingCapacity : Params.Capacity);

            if (numberModelTypes == 1)
            {
                b1 = null;
                // This is the share of the requirement that each identical unit must cover; for
                // example, a requirement of 30 and totalNumberModels of 3 give 10.
                double twoThirds = requirement / (double)totalNumberModels;
                int i = 0;
                bool keepGoing = true;
                // The scan stops at the first model in list order whose value exceeds the share;
                // if none does, i ends at numModels and b1 holds the last model.
                while (keepGoing && i < numModels)
                {
                    b1 = listBeforeMin[i];
                    if (b1.getPrimaryValue(prodCat, calcParam) > twoThirds)
                    {
                        keepGoing = false;
                    }
                    else
                    {
                        i++;
                    }
                }
                if (i > 0)
                {
                    b1Min = listBeforeMin[i - 1];
                    // Picks whichever of the previous model and the first model above the share is
                    // closer, and a tie goes to the one above. For example, a share of 10 with
                    // values 8 then 12 gives 2 against 2, so 12 stays. If no model exceeded the
                    // share, b1Min is b1 itself.
                    if (twoThirds - b1Min.getPrimaryValue(prodCat, calcParam) < b1.getPrimaryValue(prodCat, calcParam) - twoThirds)
                    {
                        b1 = b1Min;
                    }
                }
                if (b1 != null)
                {
                    b1.SuggestedPackNumber = totalNumberModels;
                }
            }
            else
            {
                // The greedy branch runs when each unit may be its own type or when more than
                // three types are allowed; otherwise every split between two or three models is
                // searched.
                if ((numberModelTypes == totalNumberModels) || (numberModelTypes > 3))
                {
                    int i;
                    double newRequirement;
                    double neededCapacity;
                    int j;
                    bool keepGoing;
                    i = totalNumberModels;
                    newRequirement = requirement;
                    
                    while (i > 0)
                    {
                        // The last unit must cover all that remains, the second-to-last two thirds
                        // of it, and any earlier unit half of it. Example: for 90 over three
                        // units, the first target is 45. If a 50 is taken, 40 remains, so the next
                        // target is about 26.7, and so on.
                        if (i == 1)
                        {
                            neededCapacity = newRequirement;
                        }
                        else
                        {
                            if (i == 2)
                            {
                                neededCapacity = 2.0 * newRequirement / 3.0;
                            }
                            else
                            {
                                neededCapacity = newRequirement / 2.0;
                            }
                        }
                        j = 0;
                        keepGoing = true;
                        // Takes the first model above the target, or the last model in the list if
                        // none is above it.
                        while (keepGoing && j < listBeforeMin.Count)
                        {
                            b1 = listBeforeMin[j];
                            
                            if (b1.getPrimaryValue(prodCat, calcParam) > neededCapacity)
                            {
                                keepGoing = false;
                            }
                            else
                            {
                                j++;
                            }
                        }
                        // The same model can be picked at several steps, and the counts always add
                        // up to totalNumberModels.
                        b1.SuggestedPackNumber++;

                        newRequirement -= b1.getPrimaryValue(prodCat, calcParam);
                        i--;
                    }         
                }
                else
                {
                    // num_* hold the best unit counts found so far and index_* their positions in
                    // listBeforeMin, where -1 means none found. currCapacity is that combination's
                    // total and stays zero until the first candidate.
                    int num_first = 0;
                    int num_second = 0;
                    int num_third = 0;
                    int index_first = -1;
                    int index_second = -1;
                    int index_third = -1;
                    double currCapacity = 0.0;
                    for (int i = 0; i < numModels; i++)
                    {
                        b1 = listBeforeMin[i];
                        // Only index orders i < j < k are tried, so each set of models is visited
                        // once. The first model must reach minimum, the second must exceed it, and
                        // isDiff must hold between them.
                        if (b1.getPrimaryValue(prodCat, calcParam) >= minimum)
                        {
                            for (int j = i + 1; j < numModels; j++)
                            {
                                b2 = listBeforeMin[j];
                                b3 = b2; // this statement and the later loop are useless when only two types of models are used
                                if (b2.getPrimaryValue(prodCat, calcParam) > minimum && isDiff(b1, b2, prodCat, calcParam) && isDiff(b1, b3, prodCat, calcParam))
                                {
                                    if (numberModelTypes == 2)
                                    {
                                        // With two types, n1 runs from 1 to totalNumberModels - 1
                                        // and n2 takes the rest, so both models get at least one
                                        // unit.
                                        for (int n1 = 1; n1 < totalNumberModels - numberModelTypes + 2; n1++)
                                        {
                                            if (numberModelTypes == 2)
                                            {
                                                int n3 = 0; // should never be needed;
                                                int n2 = totalNumberModels - n1;
                                                bool setValues = false;

                                                double testCapacity = (double)n1 * b1.getPrimaryValue(prodCat, calcParam) + (double)n2 * b2.getPrimaryValue(prodCat, calcParam) + n3 * b3.getPrimaryValue(prodCat, calcParam);
                                                // The same rule is used in the three-type loop. The
                                                // first candidate is always taken. While the best
                                                // total is below the requirement, any larger total
                                                // replaces it; once it is above, only a smaller
                                                // total that is still above replaces it. An exact
                                                // match, once taken, is kept. Example: requirement
                                                // 95, three units, values 30 and 40: 110 is taken
                                                // first, then 100 replaces it.
                                                if (currCapacity == 0.0)
                                                {
                                                    setValues = true;
                                                }
                                                if (currCapacity < requirement && testCapacity > currCapacity)
                                                {
                                                    setValues = true;
                                                }
                                                if (currCapacity > requirement && testCapacity > requirement && testCapacity < currCapacity)
                                                {
                                                    setValues = true;
                                                }
                                                if (setValues)
                                                {
                                                    currCapacity = testCapacity;
                                                    num_first = n1;
                                                    num_second = n2;
                                                    num_third = n3;
                                                    index_first = i;
                                                    index_second = j;
                                                    index_third = 0;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        for (int k = j + 1; k < numModels; k++)
                                        {
                                            b3 = listBeforeMin[k];
                                            if (b3.getPrimaryValue(prodCat, calcParam) >= minimum && isDiff(b2, b3, prodCat, calcParam) && isDiff(b1, b3, prodCat, calcParam))
                                            {
                                                // With three types, n1 runs from 1 to
                                                // totalNumberModels - 2 and n2 from 1 to
                                                // totalNumberModels - n1 - 1, so n3 is at least 1.
                                                // With five units, the splits run from 1+1+3 to
                                                // 3+1+1.
                                                for (int n1 = 1; n1 < totalNumberModels - numberModelTypes + 2; n1++)
                                                {

                                                    for (int n2 = 1; n2 < totalNumberModels - n1; n2++)
                                                    {
                                                        int n3 = totalNumberModels - n1 - n2;
                                                        bool setValues = false;

                                                        double testCapacity = (double)n1 * b1.getPrimaryValue(prodCat, calcParam)
                                                             + (double)n2 * b2.getPrimaryValue(prodCat, calcParam)
                                                             + (double)n3 * b3.getPrimaryValue(prodCat, calcParam);
                                                        if (currCapacity == 0.0)
                                                        {
                                                            setValues = true;
                                                        }
                                                        if (currCapacity < requirement && testCapacity > currCapacity)
                                                        {
                                                            setValues = true;
                                                        }
                                                        if (currCapacity > requirement && testCapacity > requirement && testCapacity < currCapacity)
                                                        {
                                                            setValues = true;
                                                        }
                                                        if (setValues)
                                                        {
                                                            currCapacity = testCapacity;
                                                            num_first = n1;
                                                            num_second = n2;
                                                            num_third = n3;
                                                            index_first = i;
                                                            index_second = j;
                                                            index_third = k;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Writes the winning counts back. If no combination passed the filters, all
                    // indexes are -1 and every count stays zero.
                    for (int i = 0; i < numModels; i++)
                    {
                        b1 = listBeforeMin[i];
                        b1.SuggestedPackNumber = 0;
                        if (i == index_first)
                        {
                            b1.SuggestedPackNumber = num_first;
                        }
                        else if (i == index_second)
                        {
                            b1.SuggestedPackNumber = num_second;
                        }
                        else if (i == index_third)
                        {
                            b1.SuggestedPackNumber = num_third;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when the base names differ and the primary values differ, so two
        /// models sharing either one are never combined by the search.
        /// </summary>
        private static bool isDiff(BaseModel b1, BaseModel b2, ProductClass prodCat, Params defaultParam)
        {
            return ((b1.baseName() != b2.baseName()) && (b1.getPrimaryValue(prodCat, defaultParam) != b2.getPrimaryValue(prodCat, defaultParam)));
        }
    }
}
